/*
 * Base for lobby content panels that may carry a subtitle bar. When subTitleView is set, AwakeView
 * wraps its AnimatableInGroupView in a SimpleAnchorYHelper and sets its title from
 * GetContentTitle. Showing activates the panel, passes the title to the manager's top panel and
 * plays the helper's show animation.
 */
using UnityEngine;
using UnityEngine.Events;
using Assets.Scripts.XocDia.Views.Lobby;

public abstract class BaseContentView : ViewBase
{
	public SubContentTitleView subTitleView;

	public abstract string GetContentTitle();

	private SimpleAnchorYHelper animationObj;

	protected override void AwakeView()
	{
		base.AwakeView();
		if (this.subTitleView != null)
		{
			this.animationObj = new SimpleAnchorYHelper(this.subTitleView.gameObject.GetComponent<AnimatableInGroupView>(), true);
			this.subTitleView.SetTitle(this.GetContentTitle());
		}
	}

	public void ShowContentView(LobbyViewManager manager)
	{
		base.gameObject.SetActive(true);
		this.OnShowContentView(manager);
	}

	public void HideContentView(LobbyViewManager manager, UnityAction callback)
	{
		// Both the subtitle animation and Hide run. With a subtitle, the callback fires when the
		// subtitle animation ends; without one, it fires from Hide's completion. Only one of the
		// two paths invokes it.
		this.OnHideContentView(manager, callback);
		this.Hide(delegate
		{
			if (this.subTitleView == null && callback != null)
			{
				callback();
				base.gameObject.SetActive(false);
			}
		});
	}

	protected virtual void OnShowContentView(LobbyViewManager manager)
	{
		string contentTitle = this.GetContentTitle();
		manager.TopPanel.OnMainContentChange(contentTitle);
		if (this.animationObj != null)
		{
			this.animationObj.Show(null);
		}
	}

	protected virtual void OnHideContentView(LobbyViewManager manager, UnityAction callback = null)
	{
		if (this.animationObj != null)
		{
			this.animationObj.Hide(delegate
			{
				if (callback != null)
				{
					callback();
				}
				// Deactivation waits until the subtitle has finished animating out.
				base.gameObject.SetActive(false);
			});
		}
	}
}
