/*
 * Shows the rooms of the chosen lobby as pooled row items that slide in one after another.
 * OnLobbyChange clears the current rows and either reuses the lobby's cached room list or asks the
 * server. The server answers through handleListRoomResponse, which caches the list on the lobby
 * and starts the spawn coroutine. Show and Hide slide the spawned rows in or out in sequence and
 * call the callback after the last delay. A slider and scrollbar are kept in step by two
 * value-change handlers.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.ROL;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoomListView : ViewBase
{
    public Transform groupRoom;
    public Slider slider;
    public Scrollbar scrollbar;
    public GameObject objLoading;

    private RoomListApi roomListApi;
    /// <summary>
    /// Rows currently spawned from the Lobby pool, in display order; ClearAllCurrentRoom returns
    /// them to the pool.
    /// </summary>
    private List<RoomItemView> lstRoom = new List<RoomItemView>();
    private int currentIndex;
    private Lobby currentLobby;
    /// <summary>
    /// Every batch handed to handleListRoomResponse is appended here; its count sets where the next
    /// batch's row index starts.
    /// </summary>
    private List<Room> rooms = new List<Room>();
    private Coroutine spawnRoutine;

    protected override void AwakeView()
    {
        base.AwakeView();
        roomListApi = new RoomListApi();
        roomListApi.attachViewBase(this);
        roomListApi.handler = handleListRoomResponse;
    }

    internal void OnLobbyChange(Lobby lobby)
    {
        LogManager.Log("OnLobbyChange " + lobby.lobbyId, LType.LogInfo);

        // A lobby with a cached non-empty list is shown without a request. Any other case,
        // including choosing the same lobby again, clears the rows, shows the loading marker and
        // requests the list.
        if (currentLobby != lobby)
        {
            ClearAllCurrentRoom();

            currentLobby = lobby;

            if (currentLobby.lstRoom != null && currentLobby.lstRoom.Count > 0)
            {
                handleListRoomResponse(currentLobby.lstRoom);
                return;
            }
        }

        ClearAllCurrentRoom();

        objLoading.SetActive(true);

        RequestRoomApi(lobby.lobbyId);
    }

    private void ClearAllCurrentRoom()
    {
        // The spawn coroutine is stopped first so it cannot add rows after the clear.
        if (spawnRoutine != null)
        {
            StopCoroutine(spawnRoutine);
            spawnRoutine = null;
        }
        int length = lstRoom.Count;
        for (int i = 0; i < length; i++)
        {
            PoolManager.Pools["Lobby"].Despawn(lstRoom[i].transform, PoolManager.Pools["Lobby"].transform);
        }
        lstRoom.Clear();
    }

    private void RequestRoomApi(string lobbyId)
    {
        roomListApi.sendRequest(lobbyId);
    }

    public void handleListRoomResponse(List<Room> rooms)
    {
        // Caching on the lobby lets a later OnLobbyChange to it skip the server.
        currentLobby.lstRoom = rooms;
        objLoading.SetActive(false);

        // Example: with 10 rooms already appended, the new batch's rows get indexes 10, 11 and so
        // on, which decides their stripe colour.
        currentIndex = this.rooms == null ? 0 : this.rooms.Count;

        this.rooms.AddRange(rooms);

        spawnRoutine = StartCoroutine(SpawnRooms(rooms));
    }

    private IEnumerator SpawnRooms(List<Room> rooms)
    {
        int size = rooms.Count;
        int index = currentIndex;
        for (int i = 0; i < size; i++)
        {
            Transform item = PoolManager.Pools["Lobby"].Spawn("Room Item", groupRoom);
            RoomItemView roomItemView = item.GetComponent<RoomItemView>();

            lstRoom.Add(roomItemView);

            int vlIndex = index + i;
            roomItemView.Setup(vlIndex, rooms[i]);
            // Each row starts 900 units to the right and tweens to x 0; the wait below staggers
            // the rows.
            roomItemView.itemContent.anchoredPosition = new Vector2(900, roomItemView.itemContent.anchoredPosition.y);
            roomItemView.itemContent.DOAnchorPosX(0, EffectConfigs.TransformViewDuration, false);

            yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
        }
    }

    public override void handleErrorMessage(string code, int type, ErrorMessage errorMessage)
    {
        // Errors only hide the loading marker; no rows change.
        objLoading.SetActive(false);
    }

    public void OnScrollValueChange()
    {
        // Values are copied only when they differ, so each handler does not re-trigger the other
        // with the same value.
        if (slider.value != scrollbar.value)
        {
            slider.value = scrollbar.value;
        }
    }

    public void OnSliderValueChange()
    {
        if (slider.value != scrollbar.value)
        {
            scrollbar.value = slider.value;
        }
    }

    public override void Hide(UnityAction callback = null)
    {
        StartCoroutine(HideRooms(callback));
    }

    private IEnumerator HideRooms(UnityAction callback = null)
    {
        // Rows slide 900 units right one at a time; the callback runs after the last row's delay,
        // not after its tween ends.
        for (int i = 0; i < lstRoom.Count; i++)
        {
            lstRoom[i].itemContent.DOAnchorPosX(900, EffectConfigs.TransformViewDuration, false);
            yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
        }

        if (callback != null)
        {
            callback();
        }
    }

    public override void Show(UnityAction callback = null)
    {
        StartCoroutine(ShowRooms(callback));
    }

    private IEnumerator ShowRooms(UnityAction callback)
    {
        for (int i = 0; i < lstRoom.Count; i++)
        {
            lstRoom[i].itemContent.DOAnchorPosX(0, EffectConfigs.TransformViewDuration, false);
            yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
        }

        if (callback != null)
        {
            callback();
        }
    }
}
