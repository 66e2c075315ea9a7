/*
 * Requests the lobby list for "XDG" when the view wakes, then spawns one pooled row per lobby with
 * a staggered slide-in and keeps one row selected. A selection change goes first to
 * roomListController and then to OnLobbyChange listeners. Hide and Show slide the same rows out
 * and back in before calling the given callback.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Api.LBL;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.LBL;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.Core.Network;

public class LobbyListView : ViewBase
{
	public Transform groupLobby;
	public RoomListView roomListController;
	public Text txtOnline;

	LobbyItemView currentLobby = null;

	LobbyListApics lobbyApi;

	/// <summary>
	/// Rows in spawn order. Hide and Show walk this list, and each response appends to it.
	/// </summary>
	private List<LobbyItemView> lstLobby = new List<LobbyItemView>();
	LobbyItemView.ChangeLobbySelected delegateLobby;

    public UnityAction<Lobby> OnLobbyChange;

    protected override void AwakeView()
	{
		base.AwakeView();
		lobbyApi = new LobbyListApics();
		lobbyApi.attachViewBase(this);
		lobbyApi.handler = handleListLobbyResponse;
		delegateLobby = ChangeLobbySelected;
		lobbyApi.sendRequest(new object[] { "XDG" });
	}

	public void handleListLobbyResponse(LBL0_Response response)
	{
		txtOnline.text = response.online.ToString();
		StartCoroutine(SpawnLobbies(response.data));
	}

	IEnumerator SpawnLobbies(List<Lobby> lobbies)
	{
		int size = lobbies.Count;
		for (int i = 0; i < size; i++)
		{
			Transform tran = PoolManager.Pools["Lobby"].Spawn("Lobby Item", groupLobby);
			LobbyItemView lobbyItemView = tran.GetComponent<LobbyItemView>();

			lstLobby.Add(lobbyItemView);
			lobbyItemView.Setup(i, lobbies[i]);

			if (i == 0)
			{
				// The first row is selected as it spawns, so the rooms load before the other rows
				// appear.
				ChangeLobbySelected(lobbyItemView);
			}
			else
			{
				lobbyItemView.SetSelected(false);
			}

			lobbyItemView.setDelegate(delegateLobby);
			// Each row starts 280 units left of its place and slides to 0; the delay between rows
			// staggers the animation.
			lobbyItemView.itemContent.anchoredPosition = new Vector2(-280, lobbyItemView.itemContent.anchoredPosition.y);
			lobbyItemView.itemContent.DOAnchorPosX(0, EffectConfigs.TransformViewDuration);

			yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
		}
	}

	public void ChangeLobbySelected(LobbyItemView newItem)
	{
		// Clicking the selected row again does nothing, so listeners see only real changes.
		if (this.currentLobby != newItem)
		{
			if (currentLobby != null)
			{
				currentLobby.SetSelected(false);
			}
			currentLobby = newItem;
			currentLobby.SetSelected(true);
			roomListController.OnLobbyChange(newItem.getLobby());

			if(OnLobbyChange != null) {
				OnLobbyChange(currentLobby.getLobby());
			}
		}
	}

	public override void Hide(UnityAction callback = null)
	{
		StartCoroutine(HideLobbies(callback));
	}

	IEnumerator HideLobbies(UnityAction callback = null)
	{
		for (int i = 0; i < lstLobby.Count; i++)
		{
			lstLobby[i].itemContent.DOAnchorPosX(-280, EffectConfigs.TransformViewDuration);

			// The callback runs after the last delay, not when the last tween ends; with no rows
			// it runs at once.
			yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
		}

		if (callback != null)
		{
			callback.Invoke();
		}
	}

	public override void Show(UnityAction callback = null)
	{
		StartCoroutine(ShowLobbies(callback));
	}

	IEnumerator ShowLobbies(UnityAction callback)
	{
		for (int i = 0; i < lstLobby.Count; i++)
		{
			lstLobby[i].itemContent.DOAnchorPosX(0, EffectConfigs.TransformViewDuration);

			yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
		}

		if (callback != null)
		{
			callback.Invoke();
		}
	}


	public Lobby GetCurrentLobby()
	{
		// Null until a lobby row has been selected, which first happens when the first response is
		// spawned.
		if (currentLobby != null)
		{
			return currentLobby.getLobby();
		}
		return null;
	}
}
