/*
 * Adds load-on-show to a content list. The showing flag blocks repeated Show calls, and OnLoadData
 * runs only after the base show completes. Hide clears the flag at once and despawns the items
 * once hidden.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.Top;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Views.Lobby;
using UnityEngine.Events;

 public abstract class ContentLoaderBaseView<T, R> : ContentManagement<T, R> where R : IBindable<T>
{
	private bool showing;

	public override void Show(UnityAction callback = null)
	{
		if (!showing)
		{
			base.Show(delegate
			{
				if (callback != null)
				{
					callback();
				}
				showing = true;
				OnLoadData();
			});
		}
	}

	public override void Hide(UnityAction callback = null)
	{
		base.Hide(delegate
		{
			DespawnAll();
			if (callback != null)
			{
				callback();
			}
		});
		showing = false;
	}
}
