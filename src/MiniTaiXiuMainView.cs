using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XocDia.Models.TaiXiu.Classes;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.TXM;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Controllers.Api.TXM;
using Assets.Scripts.XocDia.Controllers.Api.HUX;
using Assets.Scripts.XocDia.Controllers.PushApi;

/// <summary>
/// Network side of the Tai Xiu mini game. It enters both rooms (696969 plays Ring, 969696 plays
/// Xu), keeps their state in txmEntity and drives TaiXiuMiniView from the replies and pushes. It
/// stays active while the panel is hidden, so the round keeps being tracked.
/// </summary>
public class MiniTaiXiuMainView : ViewBase
{
    public const int RoomKimId = 696969;
    public const int RoomKimKhoaId = 969696;
    public const string GameId = "TXM";

    public static MiniTaiXiuMainView Instance;

    public TaiXiuMiniView taiXiuMiniView;

    /// <summary>
    /// Storm pool total and the graph of the last rounds' dice totals (TXM,7 history).
    /// </summary>
    public Text txtStorm;
    public GameObject objGraph;
    public GraphTotalPoint graphTotalPoint;

    public Steps CurrentStep = Steps.Start;

    public TXMEntity txmEntity;

    TXMEnterApi txmEnterApi;
    TXMReconnectApi txmReconnectApi;
    TXMBetApi txmBetApi;
    TXMHistoryApi txmHistoryApi;
    TXMStepPushApi txmStepPushApi;
    TXMBetPushApi txmBetPushApi;
    TXMRefundPushApi txmRefundPushApi;
    TXMPayPushApi txmPayPushApi;
    StormApi stormApi;
    StormRegisterApi stormRegisterApi;
    StormPushApi stormPushApi;
    StormEndPushApi stormEndPushApi;

    string currentRoundId = string.Empty;
    Coroutine countDownCoroutine;

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;

        txmEntity = new TXMEntity();

        txmEnterApi = new TXMEnterApi();
        txmEnterApi.attachViewBase(this);
        txmEnterApi.handler = TXMEnterResponse;

        // A reconnect reply carries the same room state as entering, so it shares the handler.
        txmReconnectApi = new TXMReconnectApi();
        txmReconnectApi.attachViewBase(this);
        txmReconnectApi.handler = TXMEnterResponse;

        txmBetApi = new TXMBetApi();
        txmBetApi.attachViewBase(this);
        txmBetApi.handler = TXMBetResponse;

        txmHistoryApi = new TXMHistoryApi();
        txmHistoryApi.attachViewBase(this);
        txmHistoryApi.handler = TXMHistoryResponse;

        txmStepPushApi = new TXMStepPushApi();
        txmStepPushApi.attachViewBase(this);
        txmStepPushApi.handler = TXMStepPush;

        txmBetPushApi = new TXMBetPushApi();
        txmBetPushApi.attachViewBase(this);
        txmBetPushApi.handler = TXMBetPush;

        txmRefundPushApi = new TXMRefundPushApi();
        txmRefundPushApi.attachViewBase(this);
        txmRefundPushApi.handler = TXMRefundPush;

        txmPayPushApi = new TXMPayPushApi();
        txmPayPushApi.attachViewBase(this);
        txmPayPushApi.handler = TXMPayPush;

        stormApi = new StormApi();
        stormApi.attachViewBase(this);
        stormApi.handler = StormUpdate;

        stormRegisterApi = new StormRegisterApi();
        stormRegisterApi.attachViewBase(this);
        stormRegisterApi.handler = OnStormRegisterResponse;

        stormPushApi = new StormPushApi();
        stormPushApi.attachViewBase(this);
        stormPushApi.handler = StormUpdate;

        stormEndPushApi = new StormEndPushApi();
        stormEndPushApi.attachViewBase(this);
        stormEndPushApi.handler = StormEndPush;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        EnterRooms();
    }

    /// <summary>
    /// Both rooms are entered, so the Ring and Xu state are both known when the player switches.
    /// Nothing is sent without a logged-in user.
    /// </summary>
    public void EnterRooms()
    {
        if (ClientConfigs.User == null)
        {
            return;
        }
        txmEnterApi.sendRequest(RoomKimId);
        txmEnterApi.sendRequest(RoomKimKhoaId);
        stormApi.sendRequest(GameId);
    }

    /// <summary>
    /// Called by TopManager.CallAllGameReconnect after the session is restored.
    /// </summary>
    public void CallReconnect()
    {
        if (ClientConfigs.User == null)
        {
            return;
        }
        txmReconnectApi.sendRequest(RoomKimId);
        txmReconnectApi.sendRequest(RoomKimKhoaId);
    }

    TXMRoom GetRoom(int roomId)
    {
        return roomId == RoomKimId ? txmEntity.RoomKim : txmEntity.RoomKimKhoa;
    }

    List<RoundHistory> GetHistory(int roomId)
    {
        return roomId == RoomKimId ? txmEntity.HistoryKim : txmEntity.HistoryKimKhoa;
    }

    int GetMoneyType(int roomId)
    {
        return roomId == RoomKimId ? 0 : 1;
    }

    bool IsCurrentRoom(int roomId)
    {
        return roomId == taiXiuMiniView.currentRoomId;
    }

    /// <summary>
    /// Server states: IDLENEWROUND (waiting for the next round), BET, CAN (balancing the sides)
    /// and PAY (after the result, until the next round). Long Ho's rounds have the same states.
    /// </summary>
    public static Steps GetStep(string state)
    {
        switch (state)
        {
            case "BET":
                return Steps.Bet;
            case "CAN":
                return Steps.Balance;
            case "PAY":
                return Steps.Pay;
            default:
                return Steps.Start;
        }
    }

    void TXMEnterResponse(TXM0_Response response)
    {
        TXMRoom room = GetRoom(response.roomId);
        room.SlotBig.TotalBet = response.totalBetBig;
        room.SlotBig.TotalUserBet = response.userBetBig;
        room.SlotBig.NumberUserBet = response.bigCount;
        room.SlotSmall.TotalBet = response.totalBetSmall;
        room.SlotSmall.TotalUserBet = response.userBetSmall;
        room.SlotSmall.NumberUserBet = response.smallCount;
        room.Result = response.result;

        List<RoundHistory> history = response.history != null ? response.history : new List<RoundHistory>();
        if (response.roomId == RoomKimId)
        {
            txmEntity.HistoryKim = history;
        }
        else
        {
            txmEntity.HistoryKimKhoa = history;
        }

        if (response.storm && txtStorm != null)
        {
            txtStorm.text = StringClass.FormatFormMoney(response.totalStorm);
        }

        if (IsCurrentRoom(response.roomId))
        {
            currentRoundId = response.roundId;
            taiXiuMiniView.txtRoundId.text = "#" + response.roundId;
            if (response.step != null)
            {
                CurrentStep = GetStep(response.step.state);
                StartCountDown(response.step);
            }
            taiXiuMiniView.ClearContent();
            if (CurrentStep == Steps.Bet)
            {
                taiXiuMiniView.StartBet();
            }
            taiXiuMiniView.ResetUI(txmEntity);
            taiXiuMiniView.InitHistory(history);
        }
    }

    void TXMStepPush(TXM2_Push response)
    {
        if (response.step == null || !IsCurrentRoom(response.roomId))
        {
            return;
        }
        CurrentStep = GetStep(response.step.state);
        currentRoundId = response.roundId;
        taiXiuMiniView.TXMStepPush(response);

        switch (CurrentStep)
        {
            case Steps.Bet:
                // A new round: the totals of both rooms start from zero and the flying chips of
                // the last round are removed.
                ResetRoom(txmEntity.RoomKim);
                ResetRoom(txmEntity.RoomKimKhoa);
                taiXiuMiniView.ClearContent();
                taiXiuMiniView.StartBet();
                taiXiuMiniView.UpdateUI(txmEntity);
                break;
            case Steps.Balance:
                // Balancing keeps only the smaller side's total on both sides; the rest is
                // refunded by the TXM,4 push.
                TXMRoom room = GetRoom(response.roomId);
                long balanced = Math.Min(room.SlotBig.TotalBet, room.SlotSmall.TotalBet);
                room.SlotBig.TotalBet = balanced;
                room.SlotSmall.TotalBet = balanced;
                taiXiuMiniView.CanCua(balanced);
                break;
        }
        StartCountDown(response.step);
    }

    void ResetRoom(TXMRoom room)
    {
        room.SlotBig.TotalBet = 0;
        room.SlotBig.TotalUserBet = 0;
        room.SlotBig.NumberUserBet = 0;
        room.SlotSmall.TotalBet = 0;
        room.SlotSmall.TotalUserBet = 0;
        room.SlotSmall.NumberUserBet = 0;
    }

    void StartCountDown(TXMStep step)
    {
        countDownCoroutine = RestartCountDown(countDownCoroutine, step, time => taiXiuMiniView.UpdateTimeView(time));
    }

    /// <summary>
    /// Step times are in milliseconds: time is the length of the step and currentTime how much of
    /// it has passed. The running count-down is stopped and showTime gets the whole seconds left,
    /// counted on the real-time clock; Long Ho counts its rounds down the same way.
    /// </summary>
    public static Coroutine RestartCountDown(Coroutine running, TXMStep step, Action<int> showTime)
    {
        if (running != null)
        {
            Singleton<IEnumeratorHelper>.Instance.StopCoroutine(running);
        }
        float endTime = Time.realtimeSinceStartup + (step.time - step.currentTime) / 1000f;
        return Singleton<IEnumeratorHelper>.Instance.StartCoroutine(CountDown(endTime, showTime));
    }

    static IEnumerator CountDown(float endTime, Action<int> showTime)
    {
        while (true)
        {
            int time = (int)Math.Ceiling(endTime - Time.realtimeSinceStartup);
            if (time < 0)
            {
                time = 0;
            }
            showTime(time);
            if (time == 0)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Called by TaiXiuMiniView.SendUserBet; slot 0 is Tai (big), 1 is Xiu (small). A stake above
    /// the balance of the room's currency is refused here.
    /// </summary>
    public void SendUserBet(int roomId, int slot, long money)
    {
        if (ClientConfigs.User == null || CurrentStep != Steps.Bet)
        {
            return;
        }
        int moneyType = GetMoneyType(roomId);
        long available = moneyType == 0 ? ClientConfigs.User.money : ClientConfigs.User.money_k;
        if (money > available)
        {
            DialogManager.ShowNotification("Quý khách không đủ tiền để đặt cược.");
            return;
        }
        txmBetApi.sendRequest(roomId, slot, ClientConfigs.User.userId, money, moneyType);
    }

    /// <summary>
    /// Totals in a bet message are absolute, so applying the same bet twice is harmless.
    /// </summary>
    void ApplyBet(TXM3_Response response)
    {
        TXMRoom room = GetRoom(response.roomId);
        var slot = response.slotId == 0 ? room.SlotBig : room.SlotSmall;
        slot.TotalBet = response.totalBet;
        slot.NumberUserBet = response.userBetCount;
        if (ClientConfigs.User != null && response.userId == ClientConfigs.User.userId)
        {
            slot.TotalUserBet = response.totalUserInSlotBet;
        }
        if (IsCurrentRoom(response.roomId))
        {
            taiXiuMiniView.UpdateUI(txmEntity);
        }
    }

    /// <summary>
    /// The player's own bet: cash is the balance left in the room's currency.
    /// </summary>
    void TXMBetResponse(TXM3_Response response)
    {
        ApplyBet(response);
        SetUserMoney(GetMoneyType(response.roomId), response.cash);
        if (IsCurrentRoom(response.roomId))
        {
            taiXiuMiniView.ShowBetMoney(response);
        }
    }

    /// <summary>
    /// Bets of every player; the player's own bet already flew its chip from the bet reply.
    /// </summary>
    void TXMBetPush(TXM3_Response response)
    {
        ApplyBet(response);
        bool isMine = ClientConfigs.User != null && response.userId == ClientConfigs.User.userId;
        if (!isMine && IsCurrentRoom(response.roomId))
        {
            taiXiuMiniView.ShowBetMoney(response);
        }
    }

    void TXMRefundPush(TXM4_Push response)
    {
        if (response.user != null && ClientConfigs.User != null)
        {
            UpdateUserMoney(response.user.money, response.user.money_k, GetMoneyType(response.roomId));
        }
        if (response.refundMoney > 0)
        {
            taiXiuMiniView.ShowResultMoney("Hoàn trả " + StringClass.FormatFormMoney(response.refundMoney), response.roomId);
        }
    }

    /// <summary>
    /// The round result: dice, the winning side (bigOrSmall 0 is Tai) and the player's win. The
    /// dice roll is animated when the panel is open; the money is shown after the roll.
    /// </summary>
    void TXMPayPush(TXM5_Push response)
    {
        TXMRoom room = GetRoom(response.roomId);
        room.Result = response.result;
        room.SlotBig.TotalBet = response.tai;
        room.SlotSmall.TotalBet = response.xiu;
        GetHistory(response.roomId).Add(new RoundHistory { roundId = response.roundId, result = response.bigOrSmall });

        if (IsCurrentRoom(response.roomId))
        {
            if (taiXiuMiniView.gameObject.activeInHierarchy)
            {
                taiXiuMiniView.ShowResultAnimation(txmEntity);
            }
            else
            {
                taiXiuMiniView.ShowResultWithoutAnim(txmEntity);
            }
        }
        Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowPayMoney(response));
    }

    IEnumerator ShowPayMoney(TXM5_Push response)
    {
        yield return new WaitForSeconds(5);
        // The roll normally ends on the dice animation's event; when the animator did not deliver
        // it (culled or paused), the roll is ended here so the result still shows.
        if (IsCurrentRoom(response.roomId) && taiXiuMiniView.diceRenderTexture.gameObject.activeSelf)
        {
            taiXiuMiniView.OnDiceAnimationDone();
        }
        if (response.user != null && ClientConfigs.User != null)
        {
            UpdateUserMoney(response.user.money, response.user.money_k, GetMoneyType(response.roomId));
        }
        if (response.winMoney > 0)
        {
            taiXiuMiniView.ShowResultMoney("+" + StringClass.FormatFormMoney(response.winMoney), response.roomId);
        }
    }

    /// <summary>
    /// Both balances as the server sent them; the views are told the one of moneyType. Long Ho's
    /// pay push uses it too.
    /// </summary>
    public static void UpdateUserMoney(long money, long moneyK, int moneyType)
    {
        ClientConfigs.User.money = money;
        ClientConfigs.User.money_k = moneyK;
        Broadcast.UpdateUserMoney(moneyType == 0 ? ClientConfigs.User.money : ClientConfigs.User.money_k, moneyType);
    }

    /// <summary>
    /// One balance (the cash left after a bet in Tai Xiu or Long Ho); nothing without a user.
    /// </summary>
    public static void SetUserMoney(int moneyType, long money)
    {
        if (ClientConfigs.User == null)
        {
            return;
        }
        if (moneyType == 0)
        {
            ClientConfigs.User.money = money;
        }
        else
        {
            ClientConfigs.User.money_k = money;
        }
        Broadcast.UpdateUserMoney(money, moneyType);
    }

    #region Button clicked

    /// <summary>
    /// 0 shows the Ring room, 1 the Xu room; the room is entered again to show its current state.
    /// </summary>
    public void OnBtnMoneyTypeClicked(int moneyType)
    {
        int roomId = moneyType == 0 ? RoomKimId : RoomKimKhoaId;
        if (roomId == taiXiuMiniView.currentRoomId)
        {
            return;
        }
        taiXiuMiniView.UpdateRoomId(roomId);
        taiXiuMiniView.HideBetPanel();
        taiXiuMiniView.ClearContent();
        txmEnterApi.sendRequest(roomId);
    }

    public void OnBtnSwitchRoomClicked()
    {
        OnBtnMoneyTypeClicked(taiXiuMiniView.currentRoomId == RoomKimId ? 1 : 0);
    }

    public void OnBtnGraphClicked()
    {
        if (objGraph != null)
        {
            objGraph.SetActive(true);
        }
        txmHistoryApi.sendRequest();
    }

    public void OnBtnStormClicked()
    {
        if (ClientConfigs.User == null || string.IsNullOrEmpty(currentRoundId))
        {
            return;
        }
        stormRegisterApi.sendRequest(ClientConfigs.User.userId, currentRoundId, GameId);
    }

    public void OnBtnCloseClicked()
    {
        TopManager.Instance.HideTaiXiuMini();
    }

    #endregion

    void TXMHistoryResponse(List<TXMHistory> response)
    {
        graphTotalPoint.InitData(response);
    }

    void StormUpdate(HUX2_Push response)
    {
        if (txtStorm != null)
        {
            txtStorm.text = StringClass.FormatFormMoney(response.current);
        }
    }

    /// <summary>
    /// When the storm ends the pool starts again from its start value.
    /// </summary>
    void StormEndPush(HUX3_Push response)
    {
        if (txtStorm != null)
        {
            txtStorm.text = StringClass.FormatFormMoney(response.end ? response.start : response.current);
        }
    }

    void OnStormRegisterResponse(StormRegisterResponse response)
    {
        if (!string.IsNullOrEmpty(response.message))
        {
            DialogManager.ShowNotification(response.message);
        }
        if (txtStorm != null)
        {
            txtStorm.text = StringClass.FormatFormMoney(response.total);
        }
    }
}
