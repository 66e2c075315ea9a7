/*
 * Full-screen pages that slide horizontally over 0.3 s. ShowOtherPage records the caller as the
 * new page's FatherPage and slides both pages in one direction, so the new page pushes the old one
 * off. BackPage reverses this by showing FatherPage from the left and sliding this page out to the
 * right. FatherPage also decides whether the back button is visible.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class UIPage : ViewBase
{
	public void HidePage()
	{
		this.HidePage(this.DirectionToShow, null);
	}

	public void ShowPage()
	{
		// A page shown directly has no page to return to, so its back button is hidden.
		this.FatherPage = null;
		this.ShowPage(Direction.RightToLeft, null);
	}

	public void BackPage()
	{
		if (this.FatherPage == null)
		{
			this.HidePage(Direction.LeftToRight, null);
			return;
		}
		this.FatherPage.ShowPage(Direction.LeftToRight, null);
		this.FatherPage = null;
		this.HidePage(Direction.LeftToRight, null);
	}

	public void ShowOtherPage(UIPage Other)
	{
		this.ShowOtherPage(Other, null);
	}

	public void ShowOtherPage(UIPage Other, UnityAction finishCallback)
	{
		Other.FatherPage = this;
		// A Center page takes its direction from the current page and slides opposite to it. If
		// the current page is also Center, nothing moves, though FatherPage is still set.
		if (Other.DirectionToShow != Direction.Center)
		{
			Other.ShowPage(Other.DirectionToShow, finishCallback);
			this.HidePage(Other.DirectionToShow, null);
			return;
		}
		switch (this.DirectionToShow)
		{
		case Direction.LeftToRight:
			Other.ShowPage(Direction.RightToLeft, finishCallback);
			this.HidePage(Direction.RightToLeft, null);
			return;
		case Direction.RightToLeft:
			Other.ShowPage(Direction.LeftToRight, finishCallback);
			this.HidePage(Direction.LeftToRight, null);
			return;
		default:
			return;
		}
	}

	private void ShowPage(Direction direction, UnityAction finishCallback = null)
	{
		if (this.btnBack != null)
		{
			if (this.FatherPage != null)
			{
				this.btnBack.SetActive(true);
			}
			else
			{
				this.btnBack.SetActive(false);
			}
		}
		// Screen width scaled to a height of 1920, using integer division. For example, a
		// 1920x1080 screen gives 1920*1920/1080 = 3413, truncated.
		float width = Screen.width * 1920 / Screen.height;
		float x = 0f;
		// LeftToRight starts one width to the left and RightToLeft one width to the right; any
		// other value starts at x = 0, so the page appears in place.
		switch (direction)
		{
		case Direction.LeftToRight:
			x = -width;
			break;
		case Direction.RightToLeft:
			x = width;
			break;
		}
		this.rectContent.anchoredPosition = new Vector2(x, this.rectContent.anchoredPosition.y);
		// The page is activated before the tween so it is visible during the slide.
		base.gameObject.SetActive(true);
		this.rectContent.DOAnchorPosX(0f, 0.3f, false).OnComplete(delegate()
		{
			UnityAction finishCallback2 = finishCallback;
			if (finishCallback2 == null)
			{
				return;
			}
			finishCallback2();
		});
	}

	private void HidePage(Direction direction, UnityAction finishCallback = null)
	{
		float width = Screen.width * 1920 / Screen.height;
		float x = 0f;
		// Hiding exits on the side opposite to where showing enters: a LeftToRight page leaves to
		// the right.
		switch (direction)
		{
		case Direction.LeftToRight:
			x = width;
			break;
		case Direction.RightToLeft:
			x = -width;
			break;
		}
		this.rectContent.DOAnchorPosX(x, 0.3f, false).OnComplete(delegate()
		{
			UnityAction finishCallback2 = finishCallback;
			if (finishCallback2 != null)
			{
				finishCallback2();
			}
			// The page is deactivated only after the callback, once the slide has ended.
			base.gameObject.SetActive(false);
		});
	}

	public Direction DirectionToShow;

	public RectTransform rectContent;

	public GameObject btnBack;

	[HideInInspector]
	public UIPage FatherPage;

	private const float MoveTime = 0.3f;
}
