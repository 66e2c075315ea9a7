/*
 * Drives the lobby's bottom bar. It slides in and out along Y with DOTween, moves a highlight
 * effect under the pressed button, and toggles one sub-panel at a time over a black backdrop. It
 * also opens lobby content by index and shows a discount badge based on the user's discount.
 * AwakeView sets the static Instance. currentItemActive records the open sub-panel and is cleared
 * once that panel finishes hiding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class BottomPanelView : ViewBase
{
	public static BottomPanelView Instance;
	private RectTransform rectTransform;
	public RectTransform effect;
	public SubPanel eventPanel;
	public SubPanel exchangePanel;
	public GameObject playerInfoPanel;
	private SubPanel currentItemActive;
	public GameObject blackBackground;
	public GameObject btnCashIn;
	public List<Sprite> imageDiscount;
	public UnityEngine.UI.Image objDiscount;
	private ViewBase currentPanel;

	protected override void AwakeView()
	{
		BottomPanelView.Instance = this;
		this.rectTransform = base.GetComponent<RectTransform>();
		// Starts off-screen at -90, the same Y that Hide tweens to; Show raises it to 56.5.
		this.rectTransform.anchoredPosition = new Vector2(0f, -90f);
	}

	public override void Show(UnityEngine.Events.UnityAction callback = null)
	{
		base.gameObject.SetActive(true);
		this.rectTransform.DOAnchorPosY(56.5f, EffectConfigs.TransformViewDuration, false).SetEase(Ease.Linear).OnComplete(delegate
		{
			if (callback != null)
			{
				callback();
			}
		});
	}

	public override void Hide(UnityEngine.Events.UnityAction callback = null)
	{
		this.rectTransform.DOAnchorPosY(-90f, EffectConfigs.TransformViewDuration, false).SetEase(Ease.Linear).OnComplete(delegate
		{
			base.gameObject.SetActive(false);
			if (callback != null)
			{
				callback();
			}
		});
	}

	public void OnBtnBottomClick(GameObject sender)
	{
		this.effect.gameObject.SetActive(true);
		// Reparenting the effect under the sender keeps it attached to that button; the assignment
		// keeps the effect's world position, which the next line then replaces with the sender's.
		this.effect.transform.parent = sender.transform;
		this.effect.transform.position = sender.transform.position;
	}

	public void OnBtnEventClicked()
	{
		LobbyViewManager.Instance.SetContentActive(2);
	}

	public void OnBtnExchangeClicked()
	{
		this.setItemActive(this.exchangePanel);
	}

	private void setItemActive(SubPanel panel)
	{
		// A second click on the current panel toggles it: hide it if shown, otherwise show it
		// again with the backdrop.
		if (this.currentItemActive == panel)
						{
			if (panel.IsShow())
			{
				this.HidePanel();
			}
			else
			{
				panel.gameObject.SetActive(true);
				panel.Show(null);
				this.blackBackground.SetActive(true);
			}
		}
		else if (this.currentItemActive != null && this.currentItemActive.isActiveAndEnabled)
		{
			this.blackBackground.SetActive(true);
			this.currentItemActive.Hide(delegate
			{
				this.currentItemActive.gameObject.SetActive(false);
				this.currentItemActive = panel;
				panel.gameObject.SetActive(true);
				panel.Show(null);
			});
		}
		else
		{
			this.currentItemActive = panel;
			this.blackBackground.SetActive(true);
			panel.gameObject.SetActive(true);
			panel.Show(null);
		}
	}

	public void HidePanel()
	{
		if (this.currentItemActive != null)
		{
			this.currentItemActive.Hide(delegate
			{
				this.currentItemActive.gameObject.SetActive(false);
				this.currentItemActive = null;
			});
		}
		// The backdrop goes off at once rather than after the panel's hide animation.
		this.blackBackground.SetActive(false);
	}

	public void ShowCashInView()
	{
		this.OnBtnBottomClick(this.btnCashIn);
		LobbyViewManager.Instance.SetContentActive(9);
	}

    
    /// <summary>
    /// Same as ShowCashInView, but a coroutine first waits delayTime seconds; deactivating this
    /// object stops the coroutine.
    /// </summary>
    public void ShowCashInView(float delayTime)
    {
        StartCoroutine(ShowCashInViewDelay(delayTime));
    }

    private IEnumerator ShowCashInViewDelay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        this.OnBtnBottomClick(this.btnCashIn);
        LobbyViewManager.Instance.SetContentActive(9);
    }

	internal void UpdateDiscount()
	{
		if (ClientConfigs.User != null && ClientConfigs.User.discount > 0)
		{
			this.objDiscount.gameObject.SetActive(true);
			// A discount of exactly 10 picks imageDiscount[1]; any other positive value, such as 5
			// or 20, picks imageDiscount[0].
			if(ClientConfigs.User.discount == 10)
			{
				this.objDiscount.sprite = this.imageDiscount[1];
			}
			else
			{
				this.objDiscount.sprite = this.imageDiscount[0];
			}
		}
		else
		{
			this.objDiscount.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each time the bar is enabled it refreshes the badge and, if ClientConfigs.User is set, shows
	/// the player info panel.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		this.UpdateDiscount();
		if (ClientConfigs.User != null)
		{
			this.playerInfoPanel.SetActive(true);
		}
	}

	public void ShowPlayerInfo(bool isShow = true)
	{
		this.playerInfoPanel.SetActive(isShow);
	}
}
