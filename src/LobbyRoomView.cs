/*
 * Lists bet levels as room buttons for the selected money type. When the view is enabled, it
 * creates RoomByBetListApi once and requests bets for roomType. RoomByBetResponse rebinds pooled
 * RoomByBetView items to those bets, spawning new items or hiding spare ones as needed. A click on
 * a room passes its bet and roomType to LobbyViewManager.OnRoomClick, with HideDialog as the
 * callback. When the view is disabled, every item goes back to the "Lobby" pool and the list is
 * emptied, so the next response spawns the items again.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Api.ROL;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Views.Lobby;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;

public class LobbyRoomView : UIPopUp
{
    public Transform roomContent;

    public GrayScale btnKim;
    public GrayScale btnKimKhoa;

    private RoomByBetListApi roomByBetListApi;
    private bool apiInited;
    /// <summary>
    /// OnSwitchKim sets this to 0 for the money balance; any other value means money_k. It stays 0
    /// until that method is called.
    /// </summary>
    int roomType;

    private readonly List<RoomByBetView> lstRoom = new List<RoomByBetView>();

    protected override void AwakeView()
    {
        base.AwakeView();
    }

    protected override void StartView()
    {
        base.StartView();
        btnKim.EnableGrayScale(false);  
        btnKimKhoa.EnableGrayScale(true);
    }

    void InitAPI()
    {
        if (apiInited)
        {
            return;
        }

        roomByBetListApi = new RoomByBetListApi();
        roomByBetListApi.attachViewBase(this);
        // The API can only be created after this view exists, because it is attached to it.
        roomByBetListApi.handler = this.RoomByBetResponse;

        apiInited = true;
    }

    void RoomByBetResponse(List<long> response)
    {
        LogManager.LogError("RoomByBetResponse");

        // Items are reused in order. With 5 cached items and 3 bets, items 0–2 are rebound and
        // items 3–4 are hidden by the loop below. With 7 bets, items 0–4 are rebound and 2 more
        // are spawned.
        for (var i = 0; i < response.Count; i++)
        {
            if (lstRoom.Count > i)
            {
                var roomItemView = lstRoom[i];
                roomItemView.gameObject.SetActive(true);
                roomItemView.bind(new RoomByBet(response[i], roomType), i, GoRoomByBet);
            }
            else
            {
                var obj = PoolManager.Pools["Lobby"].Spawn("RoomByBet", roomContent);

                var roomItemView = obj.GetComponent<RoomByBetView>();
                roomItemView.bind(new RoomByBet(response[i], roomType), i, GoRoomByBet);
                lstRoom.Add(roomItemView);
            }
        }

        for (var i = response.Count; i < lstRoom.Count; i++)
        {
            lstRoom[i].gameObject.SetActive(false);
        }
    }

    void GoRoomByBet(long money)
    {
        LobbyViewManager.Instance.OnRoomClick(new RoomByBet(money, roomType), HideDialog);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        InitAPI();
        // InitAPI must run first, because roomByBetListApi stays null until the first call.
        roomByBetListApi.sendRequest(roomType);
    }

    void OnDisable()
    {
        var pool = PoolManager.Pools["Lobby"];
        for (var i = 0; i < lstRoom.Count; i++)
        {
            pool.Despawn(lstRoom[i].transform);
        }
        lstRoom.Clear();
    }

    public void OnSwitchKim(int id)
    {
        roomType = id;
        if(LobbyContentView.Instance != null)
            LobbyContentView.Instance.MoneyType = @id;
        InitAPI();
        roomByBetListApi.sendRequest(roomType);
        // The top display is then refreshed with the matching balance. Type 0 sends money;
        // anything else sends money_k as type 1.
        if (id == 0)
            Broadcast.UpdateUserMoney(ClientConfigs.User.money, 0);
        else
            Broadcast.UpdateUserMoney(ClientConfigs.User.money_k, 1);
    }
}
