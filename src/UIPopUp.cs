/*
 * A popup panel that activates itself and animates dialogPopup in with the tween chosen by
 * tweenType. Hiding animates it out and deactivates the panel when the tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class UIPopUp : ViewBase
{
	public ITween Tweener
	{
		get
		{
			// The tween is built on first use and cached, so later changes to tweenType or
			// isReverse have no effect. Unknown types fall back to horizontal movement.
			if (this.tweener == null)
			{
				switch (this.tweenType)
				{
				case TweenType.MoveX:
					this.tweener = new TweenMoveX(this.isReverse);
					break;
				case TweenType.MoveY:
					this.tweener = new TweenMoveY(this.isReverse);
					break;
				case TweenType.Scale:
					this.tweener = new TweenScale();
					break;
				default:
					this.tweener = new TweenMoveX(this.isReverse);
					break;
				}
			}
			return this.tweener;
		}
	}

	public void ShowDialog()
	{
		base.gameObject.SetActive(true);
		this.Tweener.ShowDialog(this.dialogPopup.transform, EffectConfigs.PopupPanelTweenTime);
	}

	public void ShowDialogDelay(float delay)
	{
		// Invoke finds the method by name, so ShowDialog must keep that name.
		base.Invoke("ShowDialog", delay);
	}

	private void onTweenHideComplete()
	{
		base.gameObject.SetActive(false);
	}

	public void HideDialog()
	{
		// Hiding is ignored while any tween runs on the dialog transform, including a show still
		// in progress.
		if (DOTween.IsTweening(this.dialogPopup.transform))
		{
			return;
		}
		this.Tweener.HideFinishCallback = new UnityAction(this.onTweenHideComplete);
		this.Tweener.HideDialog(this.dialogPopup.transform, EffectConfigs.PopupPanelTweenTime);
	}

	public void ForceHide()
	{
		// Kills the tweens without completing them, so no hide callback runs and the panel is
		// switched off directly.
		DOTween.Kill(this.dialogPopup.transform, false);
		base.gameObject.SetActive(false);
	}

	public GameObject dialogPopup;

	public TweenType tweenType;

	public bool isReverse;

	private ITween tweener;
}
