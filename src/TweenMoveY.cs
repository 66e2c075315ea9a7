/*
 * Slides a dialog in and out along the y axis with DOTween. ShowDialog places the target at a
 * vertical offset, resets its scale, then eases it to y = 0 with an overshoot. HideDialog eases it
 * back out to that offset. When each tween completes, it invokes the matching callback if one is
 * set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TweenMoveY : ITween
{
	public UnityAction ShowFinishCallback { get; set; }

	public UnityAction HideFinishCallback { get; set; }

	public TweenMoveY(bool isReverse)
	{
		this.isReverse = isReverse;
		// The default start is 1500 units above centre; reversing makes it -1500, so the dialog
		// enters from below.
		this.fromPos = 1500f;
		if (isReverse)
		{
			this.fromPos = -this.fromPos;
		}
	}

	public void ShowDialog(Transform target, float tweenTime)
	{
		// Only y is replaced and x is kept; assigning a Vector2 also sets z to 0.
		target.localPosition = new Vector2(target.localPosition.x, this.fromPos);
		target.localScale = Vector3.one;
		target.DOLocalMove(new Vector3(target.localPosition.x, 0f, 0f), tweenTime, true).SetEase(Ease.OutBack).OnComplete(delegate()
		{
			this.ShowFinish();
		});
	}

	private void ShowFinish()
	{
		UnityAction showFinishCallback = this.ShowFinishCallback;
		if (showFinishCallback == null)
		{
			return;
		}
		showFinishCallback();
	}

	public void HideDialog(Transform target, float tweenTime)
	{
		target.DOLocalMove(new Vector3(target.localPosition.x, this.fromPos, 0f), tweenTime, true).SetEase(Ease.InBack).OnComplete(delegate()
		{
			this.HideFinish();
		});
	}

	private void HideFinish()
	{
		UnityAction hideFinishCallback = this.HideFinishCallback;
		if (hideFinishCallback == null)
		{
			return;
		}
		hideFinishCallback();
	}

	private bool isReverse;

	private float fromPos;
}
