/*
 * Runs one Xoc Dia room on the client. Player actions go out as requests through the API objects,
 * and server replies and pushes come back to handlers here. Those handlers update the player, seat
 * and slot managers, then forward the change to xocDiaUIInterface and the static bottom and main
 * views. AwakeView must run initView before any request is sent or any handler can fire. Shared
 * state is the room id, the current step (whose index gates most requests), this client's stakes
 * for the current and previous round (used by re-bet and double-bet), and the master's even/odd
 * totals.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api;
using Assets.Scripts.XocDia.Controllers.Api.CHA;
using Assets.Scripts.XocDia.Controllers.Api.ROM;
using Assets.Scripts.XocDia.Controllers.Api.XDG;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.CHA;
using Assets.Scripts.XocDia.Network.ROM;
using Assets.Scripts.XocDia.Network.SYS;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Scripting;
using UnityEngine.UI;

/// <summary>
/// class XocDiaGameManager, extends class ViewBase, impliment interface XocDiaActiveInterface
/// </summary>
public class XocDiaGameManager : ViewBase, XocDiaActiveInterface
{
    /// <summary>
    /// Assigned in AwakeView, so it stays null until a manager has awoken and then refers to the
    /// most recently awoken one.
    /// </summary>
    public static XocDiaGameManager Instance;

    /// <summary>
    /// Request APIs: each sends one kind of request and passes the server's reply to the handler
    /// assigned in initView.
    /// </summary>
    private RoomEnterApi roomEnterApi;
    private RoomOutApi roomOutApi;
    private ForceRoomOutPushApi forceRoomOutApi;
    private RoomReconnectApi roomReconnectApi;

    private BetApi betApi;
    private MultiBetApi multiBetApi;
    private CancelBetApi cancelBetApi;
    private SeatJoinApi seatJointApi;
    private SeatStandUpApi seatStandUpApi;
    private UserBowlApi userBowlApi;
    private MasterRequestApi masterRequestApi;
    private SellSlotApi sellSlotApi;
    private BuySlotApi buySlotApi;

    private ChatApi chatApi;
    private InviteUserApi inviteUserApi;
    private GetInvitedRoomApi getInvitedRoomApi;
    private SkipIDLERequestApi skipIDLEApi;

    /// <summary>
    /// Push APIs deliver server-initiated room events, so their handlers can run without any
    /// request from this client.
    /// </summary>
    private UserJoinPushApi userJointPushApi;
    private UserOutPushApi userOutPushApi;
    private StepPushApi stepPushApi;
    private UserBetPushApi userBetPushApi;
    private MultiBetPushApi multiBetPushApi;
    private PayPushApi payPushApi;
    private CancelPushApi cancelPushApi;
    private UserBowlPushApi userBowlPushApi;
    private DicePushApi dicePushApi;
    private SellSlotPushApi sellSlotPushApi;
    private BuySlotPushApi buySlotPushApi;
    private SeatJoinPushApi seatJoinPushApi;
    private StandPushApi standPushApi;
    private SeatJointMasterPushApi seatJointMasterPushApi;
    private BuySlotStepPushApi buySlotStepPushApi;
    private PlayerChatPushApi playerChatPushApi;


    /// <summary>
    /// These three pushes only open popup dialogs and never change the room model.
    /// </summary>
    private MasterNeedCashInPushApi masterNeedCashInPushApi;
    private ForceStandUpPushApi forceStandUpPushApi;
    private ForceOutGamePushApi forceOutGamePushApi;

    /// <summary>
    /// Hold the room model; UpdateRoomInfo replaces their contents from each full room snapshot
    /// (enter, reconnect, invited room, master join).
    /// </summary>
    private SeatManager seatManager;
    private PlayerManager playerManager;
    private SlotManager slotManager;

    /// <summary>
    /// Stored when RoomEnter or RoomReconnect is called, then overwritten by the roomId in the
    /// room-info reply; most outgoing requests carry it.
    /// </summary>
    private int roomId;
    private UserBowl userBowl;
    /// <summary>
    /// Master-only running totals for slot 0 (even) and slot 1 (odd) shown in the bottom view;
    /// pushes replace them with server totals rather than adding, and ClearCountBetEvenOdd zeroes
    /// them on each room-info reply.
    /// </summary>
    private long totalBetEven, totalBetOdd;

    /// <summary>
    /// This client's stakes in the current round, keyed by slotId and summed from its own bet
    /// replies; cleared on cancel and when step 0 arrives.
    /// </summary>
    private Dictionary<int, long> lstBet = new Dictionary<int, long>();
    /// <summary>
    /// Snapshot of the previous round's lstBet, taken when step 0 arrives; ReBet resends it and its
    /// emptiness decides whether the re-bet button shows.
    /// </summary>
    private Dictionary<int, long> lstBetOld = new Dictionary<int, long>();
    public XocDiaUIInterface xocDiaUIInterface { get; set; }
    public long[] betValues { get; set; }
    public Dictionary<string, Player> players { get; set; }
    public List<Step> steps { get; set; }
    /// <summary>
    /// Its index gates requests: Bet needs any index but 0, CancelBet needs 2, CanCua and SellSlot
    /// need 4, BuySlot needs 5.
    /// </summary>
    public Step currentStep { get; set; }

    protected override void AwakeView()
    {
        base.AwakeView();
        // Instance is set before initView so the static reference exists as soon as the handlers
        // are wired.
        Instance = this;
        initView(this);
        // Global client setting written on every awake of this manager.
        ClientConfigs.TimeWaiting = 1;
        AudioManager.PlayTheme(SoundTheme.InGame);
    }

    /// <summary>
    /// Creates the managers and wires every request and push to its handler. Each API must be
    /// attached to a view with attachViewBase before it can send or receive.
    /// </summary>
    internal void initView(ViewBase view)
    {
        // The managers are created before any API because every handler reads them; calling
        // initView again replaces both the managers and all API objects.
        seatManager = new SeatManager();
        playerManager = new PlayerManager();
        slotManager = new SlotManager();

        //api
        this.roomEnterApi = new RoomEnterApi();
        this.InitForApi(this.roomEnterApi);

        this.getInvitedRoomApi = new GetInvitedRoomApi();
        this.InitForApi(this.getInvitedRoomApi);

        this.roomOutApi = new RoomOutApi();
        this.InitForApi(this.roomOutApi);

        this.roomReconnectApi = new RoomReconnectApi();
        InitForApi(this.roomReconnectApi);

        this.betApi = new BetApi();
        InitForApi(this.betApi);

        this.cancelBetApi = new CancelBetApi();
        InitForApi(this.cancelBetApi);

        this.seatJointApi = new SeatJoinApi();
        InitForApi(this.seatJointApi);

        this.seatStandUpApi = new SeatStandUpApi();
        InitForApi(this.seatStandUpApi);

        this.userBowlApi = new UserBowlApi();
        InitForApi(this.userBowlApi);

        this.masterRequestApi = new MasterRequestApi();
        InitForApi(this.masterRequestApi);
        this.sellSlotApi = new SellSlotApi();
        InitForApi(this.sellSlotApi);
        this.buySlotApi = new BuySlotApi();
        InitForApi(this.buySlotApi);

        this.chatApi = new ChatApi();
        InitForApi(this.chatApi);
        this.inviteUserApi = new InviteUserApi();
        InitForApi(this.inviteUserApi);


        // Handlers are attached only after each request API exists; enter and invited-room share
        // one handler because both replies carry a full XocDiaGamePlayInfo.
        this.roomReconnectApi.handler = this.handleReconnectResponse;

        this.roomEnterApi.handler = this.handleXocDiaGamePlayInfoResponse;
        this.getInvitedRoomApi.handler = this.handleXocDiaGamePlayInfoResponse;

        this.roomOutApi.handler = this.handleOutRoomResponse;


        this.betApi.handler = this.handleBetResponse;
        this.cancelBetApi.handler = this.handleCancelBetResponse;

        this.skipIDLEApi = new SkipIDLERequestApi();
        // Attached directly rather than through InitForApi, with the same result of binding it to
        // this view.
        this.skipIDLEApi.attachViewBase(this);
        this.skipIDLEApi.handler = this.ForceShakeBowlResponse;

        this.seatJointApi.handler = this.handlePlayerSeatDown;
        this.seatStandUpApi.handler = this.handlePlayerStandUp;
        this.userBowlApi.handler = this.handleUserBowlResponse;
        this.masterRequestApi.handler = this.handleUserRequestMasteResponser;
        this.sellSlotApi.handler = this.handleSellSlotResponse;
        this.buySlotApi.handler = this.handleBuySlotResponse;

        this.chatApi.handler = handleChatResponse;
        //push api
        this.userJointPushApi = new UserJoinPushApi();
        // Push APIs bind to the view argument, which AwakeView passes as this; the later multi-bet
        // and force pushes bind to this regardless of the argument.
        this.userJointPushApi.attachViewBase(view);
        this.userJointPushApi.handler = this.HandlePlayerJoint;

        this.userOutPushApi = new UserOutPushApi();
        this.userOutPushApi.attachViewBase(view);
        this.userOutPushApi.handler = this.handlePlayerOut;

        this.stepPushApi = new StepPushApi();
        this.stepPushApi.attachViewBase(view);
        this.stepPushApi.handler = this.handleStep;

        this.userBetPushApi = new UserBetPushApi();
        this.userBetPushApi.attachViewBase(view);
        this.userBetPushApi.handler = this.handlePlayerBet;

        this.payPushApi = new PayPushApi();
        this.payPushApi.attachViewBase(view);
        this.payPushApi.handler = this.handlePayPush;

        this.cancelPushApi = new CancelPushApi();
        this.cancelPushApi.attachViewBase(view);
        this.cancelPushApi.handler = this.handlePlayerCancelBet;

        this.userBowlPushApi = new UserBowlPushApi();
        this.userBowlPushApi.attachViewBase(view);
        this.userBowlPushApi.handler = this.handlePlayerBowl;

        this.dicePushApi = new DicePushApi();
        this.dicePushApi.attachViewBase(view);
        this.dicePushApi.handler = this.handleDicePush;

        this.sellSlotPushApi = new SellSlotPushApi();
        this.sellSlotPushApi.attachViewBase(view);
        this.sellSlotPushApi.handler = this.handleMasterPlayerSellSlot;

        this.buySlotPushApi = new BuySlotPushApi();
        this.buySlotPushApi.attachViewBase(view);
        this.buySlotPushApi.handler = this.handlePlayerBuySlot;

        this.seatJoinPushApi = new SeatJoinPushApi();
        this.seatJoinPushApi.attachViewBase(view);
        this.seatJoinPushApi.handler = this.handlePlayerJointSeat;

        this.standPushApi = new StandPushApi();
        this.standPushApi.attachViewBase(view);
        // Stand-up pushes and this client's own stand-up reply share handlePlayerStandUp, so both
        // clear the seat the same way.
        this.standPushApi.handler = this.handlePlayerStandUp;

        this.seatJointMasterPushApi = new SeatJointMasterPushApi();
        this.seatJointMasterPushApi.attachViewBase(view);
        this.seatJointMasterPushApi.handler = this.handlePlayerMasterJoin;

        this.buySlotStepPushApi = new BuySlotStepPushApi();
        this.buySlotStepPushApi.attachViewBase(view);
        this.buySlotStepPushApi.handler = this.handlePlayerBuySlotStep;

        this.playerChatPushApi = new PlayerChatPushApi();
        this.playerChatPushApi.attachViewBase(view);
        this.playerChatPushApi.handler = this.handlePlayerChatPush;

        this.inviteUserApi.handler = this.handlerInviteUser;

        // Multi-bet replies run each bet through handleBetResponse, so they feed lstBet exactly
        // like single bets.
        multiBetApi = new MultiBetApi();
        multiBetApi.attachViewBase(this);
        multiBetApi.handler = this.MultiBetResponse;

        multiBetPushApi = new MultiBetPushApi();
        multiBetPushApi.attachViewBase(this);
        multiBetPushApi.handler = this.MultiBetPush;

        masterNeedCashInPushApi = new MasterNeedCashInPushApi();
        masterNeedCashInPushApi.attachViewBase(this);
        masterNeedCashInPushApi.handler = this.MasterNeedCashInPush;

        forceRoomOutApi = new ForceRoomOutPushApi();
        forceRoomOutApi.attachViewBase(this);
        forceRoomOutApi.handler = this.ForceRoomOutPush;

        forceStandUpPushApi = new ForceStandUpPushApi();
        forceStandUpPushApi.attachViewBase(this);
        forceStandUpPushApi.handler = this.ForceStandUpPush;

        forceOutGamePushApi = new ForceOutGamePushApi();
        forceOutGamePushApi.attachViewBase(this);
        forceOutGamePushApi.handler = this.ForceOutGamePush;
    }

    private void InitForApi(ControllerBase controller)
    {
        // Binds the controller to this manager; it must happen before the controller sends or
        // receives.
        controller.attachViewBase(this);
    }

    private void handlePlayerChatPush(CHA0_Push response)
    {
        // Pushes with an empty message, or addressed to another room id, are dropped.
        if (!string.IsNullOrEmpty(response.message) && response.roomId == this.GetRoomId())
        {
            LogManager.Log("Response chat: " + response.message);
            this.xocDiaUIInterface.ShowPlayerChatMessage(
                response.userId, response.message);
        }
    }

    private void handlePlayerBuySlotStep(BuySlotStepPush response)
    {
        // The step is updated before the UI is told which slot is on offer, so later step checks
        // see the new index.
        this.currentStep = response.step;
        this.xocDiaUIInterface.NotifyMasterSellSlot(
            response.step, response.slotId);
    }

    private void handlePlayerMasterJoin(XocDiaGamePlayInfo xocDiaGamePlayInfo)
    {
        // The model is replaced from the snapshot before the UI is handed the same snapshot.
        this.UpdateRoomInfo(xocDiaGamePlayInfo);
        this.xocDiaUIInterface.UpdateRoomInfo(xocDiaGamePlayInfo);
    }

    private void handlePlayerJointSeat(RoomPlayer response)
    {
        // Only the seat mapping changes here; the player list is left as it was.
        this.seatManager.UserJoin(response.player.userId, response.player.seatId);
        this.xocDiaUIInterface.UpdateUserSeatDown(response.player.seatId, response.player);
        //update number player
        this.xocDiaUIInterface.UpdateNumberPlayerView(response.standCount);
    }

    void handlePlayerBuySlot(BuySlotPush response)
    {
        // The balance is updated only for a known player, but the UI always receives the buy
        // notice.
        Player player = this.playerManager.GetPlayer(response.userId);
        if (player != null)
        {
            Seat seat = this.seatManager.GetSeatForUserId(response.userId);
            // -1 stands for no seat, that is a standing player, and this convention is used by
            // every handler in this class.
            var seatId = seat == null ? -1 : seat.id;
            player.money = response.money;
            xocDiaUIInterface.UpdateUserMoney(seatId, player, 0);
        }
        this.xocDiaUIInterface.PlayerBuySlot(response);
    }

    void handleMasterPlayerSellSlot(SellSlotResponse response)
    {
        this.xocDiaUIInterface.PushMasterSellSlotSuccess(response.slotId);
    }

    void handleDicePush(DiceInfo response)
    {
        // The step is recorded before the UI opens the bowl with the dice and the bowl holder's
        // name.
        this.currentStep = response.step;
        this.xocDiaUIInterface.PlayerOpenBowl(response.dices, response.userBowl.userName);
    }

    void handlePlayerBowl(UserBowl response)
    {
    }

    void handlePlayerCancelBet(CancelBetResponse response)
    {
        // The player and seat are looked up once; within the loop each slot drops this user's
        // stake and chips are moved back toward the seat, or toward -1 for a standing player.
        var player = this.playerManager.GetPlayer(response.userId);
        Seat seat = this.seatManager.GetSeatForUserId(response.userId);
        foreach (var betSlot in response.slots)
        {
            var slot = this.slotManager.GetSlot(betSlot.slotId);
            slot.clearUserBet(response.userId);
            if (player != null)
            {
                // The same cash value is written on every iteration, so the balance ends at
                // response.cash.
                player.money = response.cash;
            }

            // The returned value becomes the master's new total for slot 0 or 1; other slot ids
            // update only the chips.
            var cashToSlot = this.xocDiaUIInterface.MoveCashToSeat(
                betSlot.received, betSlot.total, slot.id, (seat == null ? -1 : seat.id), response.userId);
            if (slot.id == 0 && ClientConfigs.Stage == UserStage.MASTER)
            {
                this.totalBetEven = cashToSlot;
                XocDiaBottomView.Instance.SetCurrentBet(this.totalBetEven, this.totalBetOdd);
            }
            else if (slot.id == 1 && ClientConfigs.Stage == UserStage.MASTER)
            {
                this.totalBetOdd = cashToSlot;
                XocDiaBottomView.Instance.SetCurrentBet(this.totalBetEven, this.totalBetOdd);
            }
        }

        // Only a cancel by this client resets its own bet status in the UI.
        if (response.userId == ClientConfigs.User.userId)
        {
            this.xocDiaUIInterface.UpdateBetStatus(false);
        }
    }


    /// <summary>
    /// Updates each paid player's balance. A userId no longer in Players is skipped.
    /// </summary>
    void handlePayPush(PayResponse response)
    {
        var playerResults = response.players;

        for (var i = 0; i < playerResults.Count; i++)
        {
            var playerResult = playerResults[i];
            Player player = this.playerManager.GetPlayer(playerResult.userId);
            if (player != null)
            {
                player.money = playerResult.money;
                this.playerManager.AddPlayer(player);
            }
        }

        // The UI receives the whole payout only after every known player's balance has been
        // updated.
        this.xocDiaUIInterface.Pay(response);
    }

    void handlePlayerBet(Bet bet)
    {
        XDSlot xdSlot = this.slotManager.GetSlot(bet.slotId);
        Player player = this.playerManager.GetPlayer(bet.userId);
        // Model and UI updates need both a known slot and a known player, but the master totals
        // below are still taken from bet.totalBet even when either is missing.
        if (xdSlot != null && player != null)
        {
            Seat seat = this.seatManager.GetSeatForUserId(bet.userId);
            var seatId = seat == null ? -1 : seat.id;
            player.money = bet.cash;
            // Records the stake per user in the slot, which IsUserBet and GetTotalBet read later.
            xdSlot.UserBet(player.userId, bet.bet);
            this.xocDiaUIInterface.UpdatePlayerBet(player, bet);
            this.xocDiaUIInterface.MoveCashToSlot(xdSlot.id, bet.bet, seatId, player.userId);
            // Pushes pass 0 as the total user bet, while this client's own bet reply passes
            // bet.totalUserBet.
            xocDiaUIInterface.UpdateUserMoney(seatId, player, 0);
        }

        // Only the master's bottom view shows these totals: slot 0 feeds the even total, slot 1
        // the odd total, and other slot ids are ignored.
        if (bet.slotId == 0 && ClientConfigs.Stage == UserStage.MASTER)
        {
            this.totalBetEven = bet.totalBet;
            XocDiaBottomView.Instance.SetCurrentBet(this.totalBetEven, this.totalBetOdd);
        }
        else if (bet.slotId == 1 && ClientConfigs.Stage == UserStage.MASTER)
        {
            this.totalBetOdd = bet.totalBet;
            XocDiaBottomView.Instance.SetCurrentBet(this.totalBetEven, this.totalBetOdd);
        }
    }

    void MultiBetPush(MultiBet bets)
    {
        // Each entry is replayed as a single bet push, so each master total ends at the last
        // totalBet received for its slot.
        foreach (var bet in bets.bets)
        {
            this.handlePlayerBet(bet);
        }
    }

    private void handleMasterCanCua(Step response)
    {
        // Records the step and hands it to the UI's MasterCanCua view without touching the bet
        // bookkeeping.
        this.currentStep = response;
        LogManager.LogError("handleMasterCanCua ");
        this.xocDiaUIInterface.MasterCanCua(response);
    }

    private void handleStep(Step response)
    {
        this.currentStep = response;
        LogManager.LogError(" handle step " + response.index);
        // The UI is told about the step first; the round bookkeeping below depends only on the
        // index.
        this.xocDiaUIInterface.StepChange(response);


        if (currentStep.index == 0)
        {
            // A fresh dictionary is built so clearing lstBet next cannot empty the snapshot.
            // Example: lstBet {0:500, 1:300} becomes lstBetOld {0:500, 1:300}, then lstBet is
            // empty. A round with no bets leaves lstBetOld empty.
            lstBetOld = new Dictionary<int, long>();
            foreach (var pair in lstBet)
            {
                lstBetOld.Add(pair.Key, pair.Value);
            }

            lstBet.Clear();
        }
        else if (currentStep.index == 2)
        {
            // At step 2 the re-bet button shows only if the previous round had stakes to repeat.
            if (lstBetOld.Count > 0)
            {
                XocDiaBottomView.Instance.ShowBtnDatLai(true);
            }
            else
            {
                XocDiaBottomView.Instance.ShowBtnDatLai(false);
            }
        }
    }

    void handlePlayerOut(RoomPlayer response)
    {
        // The player leaves the player list; if seated, the seat is freed in the model and the UI
        // seat is cleared with a null player.
        this.playerManager.RemovePlayer(response.player);
        var seat = this.seatManager.GetSeatForUserId(response.player.userId);
        LogManager.LogError("seat " + seat + " player " + response.player.userId);

        if (seat != null)
        {
            seat.userId = null;
            this.xocDiaUIInterface.UpdatePlayerSeat(seat.id, null);
        }

        //update number player
        this.xocDiaUIInterface.UpdateNumberPlayerView(response.standCount);
    }

    void HandlePlayerJoint(RoomPlayer roomPlayer)
    {
        // The player is added before the seat mapping so the UI seat update refers to a known
        // player.
        this.playerManager.AddPlayer(roomPlayer.player);
        this.seatManager.UserJoin(roomPlayer.player.userId, roomPlayer.player.seatId);
        this.xocDiaUIInterface.UpdatePlayerSeat(roomPlayer.player.seatId, roomPlayer.player);
        //update number player
        this.xocDiaUIInterface.UpdateNumberPlayerView(roomPlayer.standCount);
    }

    private void handlerInviteUser(Assets.Scripts.XocDia.Network.OkResponse response)
    {
    }

    private void handleChatResponse(Assets.Scripts.XocDia.Network.OkResponse response)
    {
    }

    public void handleReconnectResponse(XocDiaGamePlayInfo gamePlayInfo)
    {
        // Same sequence as handleXocDiaGamePlayInfoResponse, plus restoring the bet settings and
        // this client's balance; the TweenPosition flag is true here and false there.
        this.ClearCountBetEvenOdd();
        this.roomId = gamePlayInfo.roomId;
        XocDiaBottomView.Instance.SetListBet(gamePlayInfo.betValues);
        this.UpdateRoomInfo(gamePlayInfo);
        this.xocDiaUIInterface.UserJoinRoom(gamePlayInfo);
        this.xocDiaUIInterface.UpdateNumberPlayerView(gamePlayInfo.standCount);

        var userSeat = this.seatManager.GetSeatForUserId(ClientConfigs.User.userId);
        if (userSeat != null)
        {
            XocDiaMainView.Instance.TweenPosition(userSeat.id, true);
        }

        // The bet unit is taken from the first bet value, so betValues must hold at least one
        // entry; moneyType 0 selects money and any other value selects money_k, as in the bet and
        // cancel handlers.
        ClientConfigs.ODDS = gamePlayInfo.betValues[0];
        ClientConfigs.BetType = gamePlayInfo.moneyType;

        if (ClientConfigs.BetType == 0)
        {
            XocDiaBottomView.Instance.UpdateUserMoney(ClientConfigs.User.money, gamePlayInfo.totalUserBet);
        }
        else
        {
            XocDiaBottomView.Instance.UpdateUserMoney(ClientConfigs.User.money_k, gamePlayInfo.totalUserBet);
        }
    }

    public void handleXocDiaGamePlayInfoResponse(XocDiaGamePlayInfo gamePlayInfo)
    {
        this.ClearCountBetEvenOdd();
        // The server's room id replaces the one stored by RoomEnter or RoomGetInvited.
        this.roomId = gamePlayInfo.roomId;
        XocDiaBottomView.Instance.SetListBet(gamePlayInfo.betValues);
        this.UpdateRoomInfo(gamePlayInfo);
        this.xocDiaUIInterface.UserJoinRoom(gamePlayInfo);
        this.xocDiaUIInterface.UpdateNumberPlayerView(gamePlayInfo.standCount);

        // The view is moved to this client's seat only when the snapshot seats it.
        var userSeat = this.seatManager.GetSeatForUserId(ClientConfigs.User.userId);
        if (userSeat != null)
        {
            XocDiaMainView.Instance.TweenPosition(userSeat.id, false);
        }
    }

    void ForceRoomOutPush(ROM6_Push response)
    {
        // The room is left only from the popup's callback, once the dialog is confirmed.
        DialogManager.ShowPopupDialog(
            PopupDialog.DialogType.OK, "Thông báo", GameMessage.KickFromRoomPush, () =>
            {
                this.xocDiaUIInterface.UserOutRoom();
            });
    }

    private void handleOutRoomResponse(Assets.Scripts.XocDia.Network.OkResponse response)
    {
        // The reply to this client's own OutRoom request leaves the room with no dialog.
        this.xocDiaUIInterface.UserOutRoom();
    }

    void UpdateRoomInfo(XocDiaGamePlayInfo gamePlayInfo)
    {
        // The snapshot replaces bet values, steps, current step, players, seats and slots
        // together; lstBet, lstBetOld and the even/odd totals are not touched here.
        this.betValues = gamePlayInfo.betValues;
        this.steps = gamePlayInfo.steps;
        this.currentStep = gamePlayInfo.current;
        this.playerManager.Init(gamePlayInfo.players);
        this.seatManager.initSeat(gamePlayInfo.seats);
        this.slotManager.init(gamePlayInfo.slots);
    }

    public void handlePlayerSeatDown(RoomPlayer response)
    {
        // Same steps as handlePlayerJointSeat, here for the reply to this client's own SeatJoin
        // request.
        this.seatManager.UserJoin(response.player.userId, response.player.seatId);
        this.xocDiaUIInterface.UpdateUserSeatDown(response.player.seatId, response.player);
        //update number player
        this.xocDiaUIInterface.UpdateNumberPlayerView(response.standCount);
    }

    public void handlePlayerStandUp(RoomPlayer response)
    {
        // The seat is looked up and its userId cleared; the player stays in the player list as a
        // standing player.
        Seat seat = this.seatManager.GetSeatForUserId(response.player.userId);
        seat.userId = null;
        this.xocDiaUIInterface.UpdateUserStandUp(response.player.userId);
        this.xocDiaUIInterface.UpdateNumberPlayerView(response.standCount);
    }

    public void handleBetResponse(Bet bet)
    {
        // Stakes are summed per slot. Example: an empty lstBet plus a 500 bet on slot 1 gives
        // {1:500}, and a further 300 gives {1:800}.
        if (lstBet.ContainsKey(bet.slotId))
        {
            lstBet[bet.slotId] += bet.bet;
        }
        else
        {
            lstBet.Add(bet.slotId, bet.bet);
        }

        // The re-bet button is hidden as soon as this client bets in the round.
        XocDiaBottomView.Instance.ShowBtnDatLai(false);

        Seat seat = this.seatManager.GetSeatForUserId(bet.userId);
        XDSlot xdSlot = this.slotManager.GetSlot(bet.slotId);

        var seatId = seat == null ? -1 : seat.id;

        // The reply is applied to this client's own player entry, and bet.cash is its balance
        // after the stake.
        Player player = this.playerManager.GetPlayer(ClientConfigs.User.userId);
        player.money = bet.cash;
        xdSlot.UserBet(player.userId, bet.bet);
        this.xocDiaUIInterface.UpdatePlayerBet(player, bet);
        this.xocDiaUIInterface.MoveCashToSlot(xdSlot.id, bet.bet, seatId, player.userId);
        this.xocDiaUIInterface.UpdateUserMoney(seatId, player, bet.totalUserBet);
        if (bet.userId == ClientConfigs.User.userId)
        {
            this.xocDiaUIInterface.UpdateBetStatus(true);
        }

        // Keeps the global user balance of the selected money type in step with the room.
        if (ClientConfigs.BetType == 0)
        {
            ClientConfigs.User.money = bet.cash;
        }
        else
        {
            ClientConfigs.User.money_k = bet.cash;
        }
    }

    private void MultiBetResponse(MultiBet response)
    {
        // Each bet goes through handleBetResponse, so DoubleBet compounds. Example: lstBet {0:200,
        // 1:500} sends those amounts, and the reply makes lstBet {0:400, 1:1000}.
        for (int i = 0; i < response.bets.Count; i++)
        {
            handleBetResponse(response.bets[i]);
        }

        // The overall cash in the reply overwrites the balance left by the last per-bet update.
        if (ClientConfigs.BetType == 0)
        {
            ClientConfigs.User.money = response.cash;
        }
        else
        {
            ClientConfigs.User.money_k = response.cash;
        }
    }

    private void handleCancelBetResponse(CancelBetResponse response)
    {
        Player player = this.playerManager.GetPlayer(ClientConfigs.User.userId);
        Seat seat = this.seatManager.GetSeatForUserId(ClientConfigs.User.userId);
        foreach (var betSlot in response.slots)
        {
            var slot = this.slotManager.GetSlot(betSlot.slotId);
            // Slots unknown to the slot manager are skipped; the others drop this client's stake
            // and return chips to its seat, or to -1 when standing.
            if (slot != null)
            {
                slot.clearUserBet(ClientConfigs.User.userId);
                if (player != null)
                {
                    player.money = response.cash;
                }

                this.xocDiaUIInterface.MoveCashToSeat(
                    betSlot.received, betSlot.total, slot.id, (seat == null ? -1 : seat.id),
                    ClientConfigs.User.userId);
            }
        }

        // The bottom view shows the refunded balance with a current bet of 0.
        XocDiaBottomView.Instance.UpdateUserMoney(player.money, 0);
        // After a cancel the re-bet button returns whenever there are previous-round stakes to
        // repeat.
        if (lstBetOld.Count > 0)
        {
            XocDiaBottomView.Instance.ShowBtnDatLai(true);
        }

        // Clearing lstBet leaves DoubleBet nothing to send until this client bets again.
        lstBet.Clear();

        if (ClientConfigs.BetType == 0)
        {
            ClientConfigs.User.money = response.cash;
        }
        else
        {
            ClientConfigs.User.money_k = response.cash;
        }
    }

    private void handleUserStand(Assets.Scripts.XocDia.Network.OkResponse response)
    {
        // Frees this client's seat in the model and tells the UI it now sits at -1, meaning
        // standing.
        Player player = this.playerManager.GetPlayer(ClientConfigs.User.userId);
        Seat seat = this.seatManager.GetSeatForUserId(player.userId);
        seat.userId = null;
        this.xocDiaUIInterface.UpdateUserSeatDown(-1, player);
    }

    private void handleSellSlotResponse(SellSlotResponse response)
    {
        // The reply to this client's sell request, as opposed to the sell-slot push handled by
        // handleMasterPlayerSellSlot.
        this.xocDiaUIInterface.NotifyMasterSellSlotSuccess(response.slotId);
    }

    private void handleBuySlotResponse(User response)
    {
        this.xocDiaUIInterface.BuySlotSuccess(response);
    }

    private void handleUserBowlResponse(Assets.Scripts.XocDia.Network.OkResponse response)
    {
    }

    private void handleUserRequestMasteResponser(Assets.Scripts.XocDia.Network.OkResponse response)
    {
        // The reply only triggers the UI's master-requested notice.
        this.xocDiaUIInterface.NotifyMasterRequested();
    }

    public void RoomEnter(int roomId, int seatId)
    {
        LogManager.Log("RoomEnter");
        this.roomId = roomId;
        // The body is built from ClientConfigs.ODDS, BetType and GameId; the room the server
        // assigns comes back in the reply and overwrites roomId.
        this.roomEnterApi.sendRequest(new object[]
        {
            ClientConfigs.ODDS, ClientConfigs.BetType, ClientConfigs.GameId
        });
    }

    internal void RoomReconnect(int roomId, string sessionId)
    {
        this.roomId = roomId;
        // The reply goes to handleReconnectResponse, which also restores the bet settings and
        // balance.
        this.roomReconnectApi.sendRequest(new object[]
        {
            roomId, sessionId
        });
    }

    public void OutRoom()
    {
        this.roomOutApi.sendRequest(new object[]
        {
            this.roomId
        });
    }

    public void Bet(long cash, int slotId)
    {
        Player player = this.playerManager.GetPlayer(ClientConfigs.User.userId);
        // Checked locally before sending: the stake must not exceed the balance and the step index
        // must not be 0. Example: with a balance of 900, a stake of 1000 is refused, while 1000
        // against 1000 is sent.
        if (player.money >= cash && this.currentStep.index != 0)
        {
            this.betApi.sendRequest(new object[]
            {
                this.roomId, player.userId, slotId, cash
            });
        }
        else
        {
            LogManager.LogError("user.money: " + player.money + ", cash: " + cash + ", currentStep.index: " +
                                this.currentStep.index);
            // A refusal caused by step 0 is only logged; the error message appears only when money
            // is short.
            if (player.money < cash)
            {
                XocDiaMainView.Instance.ShowErrorInfomation("Đại gia không đủ tiền để đặt cược");
            }
        }
    }

    public void CancelBet()
    {
        // Cancelling is allowed only while the step index is 2.
        if (this.currentStep.index != 2)
        {
            return;
        }

        Player player = this.playerManager.GetPlayer(ClientConfigs.User.userId);
        // The request is sent only if the slot manager holds a stake by this client.
        if (this.slotManager.IsUserBet(player.userId))
        {
            this.cancelBetApi.sendRequest(new object[]
            {
                this.roomId
            });
        }
    }

    public void ReBet()
    {
        // Repeats the previous round's stakes from the snapshot taken at step 0.
        UserBetByList(lstBetOld);
    }

    public void DoubleBet()
    {
        // Sends the current round's stakes again, which doubles them once the reply is added to
        // lstBet.
        UserBetByList(lstBet);
    }

    private void UserBetByList(Dictionary<int, long> dictBet)
    {
        // Each slotId/amount pair becomes one BetInfo; an empty dictionary still sends a request
        // with an empty array.
        var lstBetInfo = new List<BetInfo>();

        foreach (var pair in dictBet)
        {
            BetInfo x = new BetInfo();
            x.slotId = pair.Key;
            x.bet = pair.Value;
            lstBetInfo.Add(x);
        }

        multiBetApi.sendRequest(new object[]
        {
            this.GetRoomId(),
            ClientConfigs.User.userId,
            lstBetInfo.ToArray()
        });
    }

    public void CanCua()
    {
        // At step 4 this offers slot 0, the same request as SellSlot(0).
        if (this.currentStep.index == 4)
        {
            this.sellSlotApi.sendRequest(new object[]
            {
                this.roomId, 0
            });
        }
    }

    public void OpenBowl()
    {
        this.userBowlApi.sendRequest(new object[]
        {
            this.roomId
        });
    }

    public void SeatJoin(int seatId)
    {
        Seat seat = this.seatManager.getSeat(seatId);
        LogManager.Log("seat join: " + (seat != null) + ", " + (seat != null && seat.userId == null));
        // The request is sent only for a seat that exists and is empty in the local model; the
        // server's reply or push then fills it.
        if (seat != null && seat.userId == null)
        {
            seatJointApi.sendRequest(new object[]
            {
                this.roomId, seatId
            });
        }
    }

    public void SeatJoinRandom()
    {
        // -1 is sent as the seat id for a random seat.
        seatJointApi.sendRequest(new object[]
        {
            this.roomId, -1
        });
    }

    public void SeatStandUp()
    {
        Player player = this.playerManager.GetPlayer(ClientConfigs.User.userId);
        Seat seat = this.seatManager.GetSeatForUserId(player.userId);
        // A standing player has no seat, so nothing is sent.
        if (seat != null)
        {
            this.seatStandUpApi.sendRequest(new object[]
            {
                this.roomId, seat.id
            });
        }
    }

    public void SellSlot(int slotType)
    {
        if (this.currentStep.index == 4)
        {
            this.sellSlotApi.sendRequest(new object[]
            {
                this.roomId, slotType
            });
        }
    }

    public void BuySlot(int slotType)
    {
        // Buying a slot is allowed only at step index 5.
        if (this.currentStep.index == 5)
        {
            this.buySlotApi.sendRequest(new object[]
            {
                this.roomId, ClientConfigs.User.userId, slotType
            });
        }
    }

    public int GetRoomId()
    {
        return this.roomId;
    }

    public long GetTotalBetForSlot(int slotId)
    {
        // Expects a slotId known to the slot manager; its GetTotalBet supplies the sum.
        XDSlot slot = this.slotManager.GetSlot(slotId);
        return slot.GetTotalBet();
    }

    public void MasterRequest(int seatId)
    {
        this.masterRequestApi.sendRequest(new object[]
        {
            this.roomId, seatId
        });
    }

    public void Chat(string mes)
    {
        chatApi.sendRequest(new object[]
        {
            this.roomId, ClientConfigs.User.userId, mes
        });
        // The message is shown locally right after sending; the chat reply handler does nothing.
        this.xocDiaUIInterface.ShowPlayerChatMessage(ClientConfigs.User.userId, mes);
    }

    public void InviteUser(int seatId)
    {
        var reqBody = new ROM3_Request();
        reqBody.roomId = this.roomId;
        reqBody.minBet = ClientConfigs.ODDS;
        // The invite advertises a bet range of one to twenty times the bet unit. Example: ODDS
        // 1000 gives minBet 1000 and maxBet 20000.
        reqBody.maxBet = ClientConfigs.ODDS * 20;
        reqBody.moneyType = ClientConfigs.BetType;
        reqBody.gameId = ClientConfigs.GameId;
        reqBody.seatId = seatId;
        this.inviteUserApi.sendRequest(new object[] {reqBody});
    }

    public void RoomGetInvited()
    {
        // Uses ClientConfigs.RoomId and SeatIdInvite instead of this.roomId; the reply goes
        // through the same handler as RoomEnter.
        getInvitedRoomApi.sendRequest(new object[]
        {
            ClientConfigs.RoomId, ClientConfigs.SeatIdInvite
        });
    }

    public void ForceShakeBowl()
    {
        // Sends a skip-idle request for the current room; the reply handler does nothing.
        this.skipIDLEApi.sendRequest(new object[]
        {
            this.roomId
        });
    }

    public void ForceShakeBowlResponse(Assets.Scripts.XocDia.Network.OkResponse response)
    {
    }

    public void ClearCountBetEvenOdd()
    {
        // Called at the start of both room-info handlers, so totals from an earlier room never
        // carry over.
        this.totalBetEven = 0;
        this.totalBetOdd = 0;
    }

    private void MasterNeedCashInPush(Assets.Scripts.XocDia.Network.SYS.SYS0_Push response)
    {
        // The dialog has OK and cancel buttons; the callback passed to it opens the quick cash-in
        // view.
        DialogManager.ShowPopupDialog(
            PopupDialog.DialogType.OK_CANCEL, "Thông báo", response.message, () => { TopManager.Instance.ShowQuickCashIn(); });
    }

    private void ForceStandUpPush(ServerMessage response)
    {
        // No callback is passed, so the dialog only shows the server's message.
        DialogManager.ShowPopupDialog(
            PopupDialog.DialogType.OK, "Thông báo", response.message, null);
    }

    private void ForceOutGamePush(ServerMessage response)
    {
        // The callback switches to the "Lobby" scene, leaving the game rather than just the room.
        DialogManager.ShowPopupDialog(
            PopupDialog.DialogType.OK, "Thông báo", response.message, () =>
            {
                XocDiaMainView.Instance.SwitchScene("Lobby");
            });
    }

    public void Reconnect()
    {
        // Chips are cleared before the reconnect request, so the reply redraws the table from a
        // clean state; the room id and old session id come from ClientConfigs.
        XocDiaMainView.Instance.ClearChips();
        RoomReconnect(ClientConfigs.RoomId, ClientConfigs.OldSessionId);
    }
}
