using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Api.XDG;
using Assets.Scripts.XocDia.Controllers.Entity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Xoc Dia table scene. It enters the room on start and draws what XocDiaGameManager reports:
/// seats, slots and chips, the step and its countdown, the opened bowl, the pay, money and chat.
/// </summary>
public class XocDiaMainView : SceneBase, XocDiaUIInterface
{
    public static XocDiaMainView Instance;

    /// <summary>
    /// Seat views in seat-id order; seat 0 is the master's (dealer's) seat.
    /// </summary>
    public List<SeatView> lstSeat;

    /// <summary>
    /// Slot views in slot-id order: 0 even (Chẵn), 1 odd (Lẻ), then the other sides.
    /// </summary>
    public List<SlotView> lstSlot;

    /// <summary>
    /// The four coins shown when the bowl opens; a dice value of 1 is a red face.
    /// </summary>
    public List<Image> lstCoin;
    public Sprite sprCoinRed;
    public Sprite sprCoinWhite;
    public GameObject objBowl;
    public GameObject btnOpenBowl;

    /// <summary>
    /// Where the house takes and pays chips when no player holds seat 0, and where the chips of
    /// players without a seat fly from and to.
    /// </summary>
    public Transform tfDealer;
    public Transform tfPlayerStand;

    public Text txtStep;
    public Text txtTime;
    public Text txtResult;
    public Text txtRoomInfo;
    public Text txtNumberPlayer;

    public InGameMenuView inGameMenuView;
    public ChatView chatView;
    public HistoryView historyView;
    public TimeToShakeView timeToShakeView;
    public PlayerStandView playerStandView;

    public Steps CurrentStep { get; set; }

    /// <summary>
    /// Set when the local user asked to become master; cleared when the user leaves seat 0.
    /// </summary>
    public bool IsMasterRegisted { get; set; }

    private XocDiaActiveInterface active;
    private PlayerStandApi playerStandApi;
    private Dictionary<string, Player> players = new Dictionary<string, Player>();
    private int currentStepIndex;
    private float stepEndTime;
    private int soldSlotId = -1;

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;
        playerStandApi = new PlayerStandApi();
        playerStandApi.attachViewBase(this);
        playerStandApi.handler = playerStandView.ShowPlayerViewLeft;
        CurrentStep = Steps.Start;
        IsMasterRegisted = false;
        ClientConfigs.Stage = UserStage.VIEW;

        // The lists are in id order, so a view's own id is its place in the list.
        for (int i = 0; i < lstSeat.Count; i++)
        {
            lstSeat[i].Index = i;
        }
        for (int i = 0; i < lstSlot.Count; i++)
        {
            lstSlot[i].slotIndex = (SlotEnum)i;
        }

        btnOpenBowl.SetActive(false);
        txtStep.text = string.Empty;
        txtTime.text = string.Empty;
        txtResult.text = string.Empty;
        txtNumberPlayer.text = "0";
    }

    /// <summary>
    /// Joins the game manager (awake by now) and enters the room the way the scene was opened:
    /// back into the room after a login, into the inviter's room, or into a room of the chosen bet.
    /// </summary>
    protected override void StartView()
    {
        base.StartView();
        active = XocDiaGameManager.Instance;
        XocDiaGameManager.Instance.xocDiaUIInterface = this;

        if (ClientConfigs.IsReconnected)
        {
            XocDiaGameManager.Instance.RoomReconnect(ClientConfigs.RoomId, ClientConfigs.User.sessionId);
        }
        else if (ClientConfigs.IsInvited)
        {
            active.RoomGetInvited();
        }
        else
        {
            active.RoomEnter(0, -1);
        }
    }

    void Update()
    {
        if (stepEndTime > 0)
        {
            float remain = stepEndTime - Time.time;
            if (remain < 0)
            {
                remain = 0;
                stepEndTime = 0;
            }
            txtTime.text = Mathf.CeilToInt(remain).ToString();
        }
    }

    public override void SwitchScene(string sceneName)
    {
        if (sceneName == "Lobby")
        {
            ClearChips();
            ClientConfigs.RoomId = 0;
            ClientConfigs.Stage = UserStage.VIEW;
            ClientConfigs.IsInvited = false;
            ClientConfigs.IsReconnected = false;
        }
        base.SwitchScene(sceneName);
        StartLoadScene();
    }

    public SeatView GetSeatFromUserId(string userId)
    {
        for (int i = 0; i < lstSeat.Count; i++)
        {
            if (lstSeat[i].player != null && lstSeat[i].player.userId == userId)
            {
                return lstSeat[i];
            }
        }
        return null;
    }

    public void ShowErrorInfomation(string message)
    {
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", message);
    }

    /// <summary>
    /// Points out the local user's seat with a short pulse; without isShow the seat is only set
    /// back to its normal size.
    /// </summary>
    public void TweenPosition(int seatId, bool isShow)
    {
        SeatView seat = GetSeatView(seatId);
        if (seat == null)
        {
            return;
        }
        DOTween.Kill(seat.transform);
        seat.transform.localScale = Vector3.one;
        if (isShow)
        {
            seat.transform.DOScale(1.2f, EffectConfigs.TransformViewDuration).OnComplete(() =>
            {
                seat.transform.DOScale(1f, EffectConfigs.TransformViewDuration);
            });
        }
    }

    public void ClearChips()
    {
        for (int i = 0; i < lstSlot.Count; i++)
        {
            lstSlot[i].ClearChip();
        }
    }

    #region buttons

    public void OnBtnMenuClicked()
    {
        inGameMenuView.ShowMenu();
    }

    public void OnBtnChatClicked()
    {
        chatView.popup.ShowDialog();
    }

    public void OnBtnHistoryClicked()
    {
        historyView.ShowDialog();
    }

    /// <summary>
    /// Lists the players of the room who have no seat, as the server has them now (XDG 11).
    /// </summary>
    public void OnBtnPlayerStandClicked()
    {
        playerStandApi.sendRequest(XocDiaGameManager.Instance.GetRoomId());
    }

    /// <summary>
    /// Sits the local user on any free seat the server picks.
    /// </summary>
    public void OnBtnSitDownClicked()
    {
        if (ClientConfigs.Stage == UserStage.VIEW)
        {
            active.SeatJoinRandom();
        }
    }

    public void OnBtnOpenBowlClicked()
    {
        btnOpenBowl.SetActive(false);
        active.OpenBowl();
    }

    #endregion

    #region XocDiaUIInterface

    public void UserJoinRoom(XocDiaGamePlayInfo info)
    {
        DialogManager.ShowLoading(false);
        ClientConfigs.RoomId = info.roomId;
        ClientConfigs.IsInvited = false;
        ClientConfigs.IsReconnected = false;
        IsMasterRegisted = false;

        ClearChips();
        XocDiaBottomView.Instance.Reset();
        txtRoomInfo.text = "Bàn " + info.roomId + " - Cược " + StringClass.FormatShortMoney(info.betValues[0]);
        DrawTable(info);
        StepChange(info.current);

        Player me = GetPlayer(ClientConfigs.User.userId);
        long money = me != null ? me.money : GetUserMoney();
        XocDiaBottomView.Instance.UpdateUserMoney(money, info.totalUserBet);
        if (ClientConfigs.Stage == UserStage.MASTER)
        {
            XocDiaBottomView.Instance.UpdateMasterMoney(money);
        }
    }

    public void UserOutRoom()
    {
        SwitchScene("Lobby");
    }

    /// <summary>
    /// A new master took seat 0: the whole table is drawn again from the snapshot.
    /// </summary>
    public void UpdateRoomInfo(XocDiaGamePlayInfo info)
    {
        DrawTable(info);
        if (info.current != null)
        {
            SetStep(info.current);
        }
        if (ClientConfigs.Stage == UserStage.MASTER)
        {
            XocDiaBottomView.Instance.UpdateMasterMoney(GetUserMoney());
        }
    }

    public void UpdateNumberPlayerView(int standCount)
    {
        txtNumberPlayer.text = standCount.ToString();
    }

    public void UpdateUserSeatDown(int seatId, Player player)
    {
        players[player.userId] = player;
        if (player.userId == ClientConfigs.User.userId)
        {
            SetStage(GetStage(seatId));
        }

        SeatView oldSeat = GetSeatFromUserId(player.userId);
        if (oldSeat != null && oldSeat.Index != seatId)
        {
            oldSeat.ClearPlayerData();
        }

        SeatView seat = GetSeatView(seatId);
        if (seat != null)
        {
            seat.UpdateUser(player);
            if (player.userId == ClientConfigs.User.userId)
            {
                TweenPosition(seatId, true);
            }
        }
    }

    public void UpdateUserStandUp(string userId)
    {
        if (userId == ClientConfigs.User.userId)
        {
            IsMasterRegisted = false;
            SetStage(UserStage.VIEW);
        }

        SeatView seat = GetSeatFromUserId(userId);
        if (seat != null)
        {
            seat.ClearPlayerData();
        }
    }

    /// <summary>
    /// A player came in (seat id -1 when standing) or a seated player left (player null).
    /// </summary>
    public void UpdatePlayerSeat(int seatId, Player player)
    {
        SeatView seat = GetSeatView(seatId);
        if (player != null)
        {
            players[player.userId] = player;
        }
        else if (seat != null && seat.player != null)
        {
            players.Remove(seat.player.userId);
        }

        if (seat != null)
        {
            seat.UpdateUser(player);
        }
    }

    public void UpdateUserMoney(int seatId, Player player, long money)
    {
        SeatView seat = GetSeatView(seatId);
        if (seat != null && seat.player != null && seat.player.userId == player.userId)
        {
            // Also updates the bottom bar when it is the local user.
            seat.UpdateMoney(player, money);
        }
        else if (player.userId == ClientConfigs.User.userId)
        {
            XocDiaBottomView.Instance.UpdateUserMoney(player.money, money);
        }

        if (player.userId == ClientConfigs.User.userId && ClientConfigs.Stage == UserStage.MASTER)
        {
            XocDiaBottomView.Instance.UpdateCurrentMoney(player.money, ClientConfigs.BetType);
        }
    }

    public void UpdatePlayerBet(Player player, Bet bet)
    {
        SlotView slot = GetSlotView(bet.slotId);
        if (slot != null)
        {
            slot.UpdateTotalMoneyBet(player, bet);
        }
    }

    /// <summary>
    /// true after the local user's bet went through, false after a cancel. Outside the bet step
    /// cancel, double and re-bet go off; after a cancel, cancel and double follow what the local
    /// user still has on the table (money -1 leaves the texts as they are).
    /// </summary>
    public void UpdateBetStatus(bool canBet)
    {
        if (CurrentStep != Steps.Bet)
        {
            XocDiaBottomView.Instance.StopBet();
        }
        else if (!canBet)
        {
            XocDiaBottomView.Instance.UpdateUserMoney(-1, XocDiaBottomView.Instance.totalMoneyBet);
        }
    }

    /// <summary>
    /// The step push: the step text and countdown, plus what each step does to the table.
    /// </summary>
    public void StepChange(Step step)
    {
        if (step == null)
        {
            return;
        }
        SetStep(step);
        bool isMaster = ClientConfigs.Stage == UserStage.MASTER;

        switch (step.index)
        {
            case XocDiaGameState.IDLENEWROUND:
                // A new round: last round's chips, stakes and coins go away.
                ClearChips();
                XocDiaBottomView.Instance.Reset();
                XocDiaGameManager.Instance.ClearCountBetEvenOdd();
                XocDiaBottomView.Instance.DisableMasterButtonController();
                ShowBowl(true);
                soldSlotId = -1;
                txtResult.text = string.Empty;
                if (isMaster && step.time > 0)
                {
                    // The master may shake at once instead of waiting out the idle time.
                    timeToShakeView.ShowDialog();
                    timeToShakeView.StartTimer(step.time * 1000f, () => active.ForceShakeBowl());
                }
                break;
            case XocDiaGameState.SHAKE_BOWL:
                if (timeToShakeView.gameObject.activeSelf)
                {
                    timeToShakeView.HideDialog();
                }
                ShowBowl(true);
                break;
            case XocDiaGameState.STOP_BET:
                XocDiaBottomView.Instance.StopBet();
                break;
            case XocDiaGameState.MASTER:
                if (isMaster)
                {
                    XocDiaBottomView.Instance.EnableMasterButtonController();
                }
                break;
            case XocDiaGameState.BUYSLOT:
                XocDiaBottomView.Instance.DisableMasterButtonController();
                break;
            case XocDiaGameState.USER_BOWL:
                XocDiaBottomView.Instance.DisableMasterButtonController();
                btnOpenBowl.SetActive(isMaster);
                break;
            case XocDiaGameState.OPEN_BOWL:
                btnOpenBowl.SetActive(false);
                break;
        }
    }

    public void MasterCanCua(Step step)
    {
        StepChange(step);
    }

    /// <summary>
    /// The master sold a side and the buy step starts: the other players are offered the side.
    /// </summary>
    public void NotifyMasterSellSlot(Step step, int slotId)
    {
        StepChange(step);
        soldSlotId = slotId;
        if (ClientConfigs.Stage == UserStage.MASTER)
        {
            return;
        }

        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK_CANCEL, "Mua cửa",
            "Nhà cái bán cửa " + GetSlotName(slotId) + ". Đại gia có muốn mua không?",
            () =>
            {
                if (soldSlotId == slotId)
                {
                    active.BuySlot(slotId);
                }
            }, null, "Mua", "Không");
    }

    /// <summary>
    /// slotId -1: the master kept both sides (cân cửa).
    /// </summary>
    public void NotifyMasterSellSlotSuccess(int slotId)
    {
        XocDiaBottomView.Instance.DisableMasterButtonController();
        DialogManager.ShowNotification(slotId < 0 ? "Nhà cái cân cửa" : "Đã bán cửa " + GetSlotName(slotId));
    }

    public void PushMasterSellSlotSuccess(int slotId)
    {
        soldSlotId = slotId;
        DialogManager.ShowNotification("Nhà cái bán cửa " + GetSlotName(slotId));
    }

    public void NotifyMasterRequested()
    {
        IsMasterRegisted = true;
        DialogManager.ShowNotification("Đại gia đã đăng ký làm cái, vui lòng chờ đến lượt.");
    }

    /// <summary>
    /// Someone bought the sold side: its chips now pay out to the buyer.
    /// </summary>
    public void PlayerBuySlot(BuySlotPush push)
    {
        soldSlotId = -1;
        SlotView slot = GetSlotView(push.slotId);
        SeatView buyer = GetSeatFromUserId(push.userId);
        if (slot != null && buyer != null)
        {
            slot.ChangeChipToBuyer(buyer);
        }
        DialogManager.ShowNotification(push.displayName + " đã mua cửa " + GetSlotName(push.slotId));
    }

    public void BuySlotSuccess(User user)
    {
        long money = ClientConfigs.BetType == 0 ? user.money : user.money_k;
        SetUserMoney(money);
        DialogManager.ShowNotification("Mua cửa thành công");
    }

    public void PlayerOpenBowl(int[] dices, string userName)
    {
        int red = 0;
        for (int i = 0; i < dices.Length; i++)
        {
            if (dices[i] == 1)
            {
                red++;
            }
            if (i < lstCoin.Count)
            {
                lstCoin[i].sprite = dices[i] == 1 ? sprCoinRed : sprCoinWhite;
            }
        }
        ShowBowl(false);
        btnOpenBowl.SetActive(false);

        txtResult.text = (red % 2 == 0 ? "Chẵn" : "Lẻ") + " - " + red + " đỏ";
        if (!string.IsNullOrEmpty(userName))
        {
            txtStep.text = userName + " mở bát";
        }
        XocDiaBottomView.Instance.AddResult(red);
    }

    public void Pay(PayResponse response)
    {
        StartCoroutine(PayCoroutine(response));
    }

    public void MoveCashToSlot(int slotId, long money, int seatId, string userId)
    {
        SlotView slot = GetSlotView(slotId);
        if (slot != null)
        {
            slot.MoveChipToSlot(money, GetChipPlace(seatId), userId);
        }
    }

    public long MoveCashToSeat(long money, long winMoney, int slotId, int seatId, string userId)
    {
        SlotView slot = GetSlotView(slotId);
        if (slot == null)
        {
            return winMoney;
        }
        return slot.PlayerClearBet(userId, money, winMoney);
    }

    /// <summary>
    /// Seated players talk from their seat; the others get a toast at the standing players' spot.
    /// </summary>
    public void ShowPlayerChatMessage(string userId, string message)
    {
        SeatView seat = GetSeatFromUserId(userId);
        if (seat != null)
        {
            seat.ShowChat(message);
            return;
        }

        Player player = GetPlayer(userId);
        string name = player != null ? player.displayName : userId;
        DialogManager.ShowToast(name + ": " + message, tfPlayerStand.position);
    }

    #endregion

    /// <summary>
    /// Chips of losing sides go to the master, the master pays the winning sides, their chips go
    /// back to their owners, then every paid player's money is shown.
    /// </summary>
    private IEnumerator PayCoroutine(PayResponse response)
    {
        Vector3 masterPos = GetMasterPlace().position;
        string masterId = lstSeat.Count > 0 && lstSeat[0].player != null ? lstSeat[0].player.userId : null;
        List<int> winSlots = new List<int>();
        if (response.winSlots != null)
        {
            foreach (var slotName in response.winSlots)
            {
                int slotId;
                if (int.TryParse(slotName, out slotId))
                {
                    winSlots.Add(slotId);
                }
            }
        }

        for (int i = 0; i < lstSlot.Count; i++)
        {
            if (!winSlots.Contains(i))
            {
                lstSlot[i].MoveChipToMaster(masterPos);
            }
        }
        yield return new WaitForSeconds(EffectConfigs.ChipFlyTime);

        foreach (var slotId in winSlots)
        {
            SlotView slot = GetSlotView(slotId);
            if (slot != null)
            {
                slot.MasterPayChip(masterPos, masterId);
            }
        }
        yield return new WaitForSeconds(EffectConfigs.ChipFlyTime);

        foreach (var slotId in winSlots)
        {
            SlotView slot = GetSlotView(slotId);
            if (slot != null)
            {
                slot.PlayerWinChip();
            }
        }
        yield return new WaitForSeconds(EffectConfigs.ChipFlyTime);

        if (response.players == null)
        {
            yield break;
        }
        foreach (var result in response.players)
        {
            Player player = GetPlayer(result.userId);
            if (player != null)
            {
                player.money = result.money;
            }

            SeatView seat = GetSeatFromUserId(result.userId);
            if (seat != null)
            {
                seat.UpdatePlayerFinishGame(result);
            }

            if (result.userId == ClientConfigs.User.userId)
            {
                XocDiaBottomView.Instance.UpdateUserMoney(result.money, 0);
                SetUserMoney(result.money);
            }
        }
    }

    /// <summary>
    /// Seats, players, stage and slots from a room snapshot. The local user's stage is set first,
    /// since an emptied seat lays itself out by the stage.
    /// </summary>
    private void DrawTable(XocDiaGamePlayInfo info)
    {
        if (info.players != null)
        {
            players.Clear();
            foreach (var player in info.players)
            {
                players[player.userId] = player;
            }
        }

        int mySeatId = Seat.STAND;
        if (info.seats != null)
        {
            foreach (var seat in info.seats)
            {
                if (seat.userId != null && seat.userId == ClientConfigs.User.userId)
                {
                    mySeatId = seat.id;
                }
            }
        }
        UserStage stage = GetStage(mySeatId);
        if (stage != UserStage.MASTER && ClientConfigs.Stage == UserStage.MASTER)
        {
            IsMasterRegisted = false;
        }
        SetStage(stage);

        for (int i = 0; i < lstSeat.Count; i++)
        {
            lstSeat[i].ClearPlayerData();
        }
        if (info.seats != null)
        {
            foreach (var seat in info.seats)
            {
                SeatView seatView = GetSeatView(seat.id);
                Player player = seat.userId != null ? GetPlayer(seat.userId) : null;
                if (seatView != null && player != null)
                {
                    seatView.UpdateUser(player);
                }
            }
        }

        if (info.slots != null)
        {
            ClearChips();
            foreach (var slot in info.slots)
            {
                SlotView slotView = GetSlotView(slot.id);
                if (slotView == null || slot.userBets == null)
                {
                    continue;
                }
                List<Bet> bets = new List<Bet>();
                foreach (var pair in slot.userBets)
                {
                    bets.Add(new Bet { slotId = slot.id, userId = pair.Key, bet = pair.Value });
                }
                slotView.Init(bets, false);
            }
        }

        if (ClientConfigs.Stage == UserStage.MASTER && info.slots != null)
        {
            long even = 0, odd = 0;
            foreach (var slot in info.slots)
            {
                if (slot.id == 0) even = slot.GetTotalBet();
                if (slot.id == 1) odd = slot.GetTotalBet();
            }
            XocDiaBottomView.Instance.SetCurrentBet(even, odd);
        }
    }

    /// <summary>
    /// Step text, countdown and CurrentStep, without the step's effects on the table.
    /// </summary>
    private void SetStep(Step step)
    {
        currentStepIndex = step.index;
        CurrentStep = ToSteps(step.index);
        txtStep.text = GetStepName(step.index);
        if (step.time > 0)
        {
            stepEndTime = Time.time + step.time;
            txtTime.text = step.time.ToString();
        }
        else
        {
            stepEndTime = 0;
            txtTime.text = string.Empty;
        }
    }

    private void SetStage(UserStage stage)
    {
        ClientConfigs.Stage = stage;
        for (int i = 0; i < lstSeat.Count; i++)
        {
            lstSeat[i].UpdateStage(stage);
        }
        XocDiaBottomView.Instance.UpdateUserBottomPanel(stage);
        inGameMenuView.UpdateState(stage);
        if (stage == UserStage.MASTER && currentStepIndex == XocDiaGameState.MASTER)
        {
            XocDiaBottomView.Instance.EnableMasterButtonController();
        }
        else if (stage != UserStage.MASTER)
        {
            XocDiaBottomView.Instance.DisableMasterButtonController();
        }
    }

    private static UserStage GetStage(int seatId)
    {
        if (seatId == Seat.MASTER)
        {
            return UserStage.MASTER;
        }
        return seatId > 0 ? UserStage.SEAT : UserStage.VIEW;
    }

    private static Steps ToSteps(int index)
    {
        switch (index)
        {
            case XocDiaGameState.BET:
                return Steps.Bet;
            case XocDiaGameState.MASTER:
                return Steps.MasterSell;
            case XocDiaGameState.PAY:
                return Steps.Pay;
            case XocDiaGameState.STOP_BET:
            case XocDiaGameState.BUYSLOT:
            case XocDiaGameState.USER_BOWL:
            case XocDiaGameState.OPEN_BOWL:
                return Steps.Balance;
            default:
                return Steps.Start;
        }
    }

    private static string GetStepName(int index)
    {
        switch (index)
        {
            case XocDiaGameState.IDLENEWROUND:
                return "Chuẩn bị ván mới";
            case XocDiaGameState.SHAKE_BOWL:
                return "Đang xóc đĩa";
            case XocDiaGameState.BET:
                return "Đặt cược";
            case XocDiaGameState.STOP_BET:
                return "Dừng đặt cược";
            case XocDiaGameState.MASTER:
                return "Nhà cái cân cửa";
            case XocDiaGameState.BUYSLOT:
                return "Mua cửa";
            case XocDiaGameState.USER_BOWL:
            case XocDiaGameState.OPEN_BOWL:
                return "Mở bát";
            case XocDiaGameState.PAY:
                return "Trả thưởng";
            case XocDiaGameState.MASTER_SEAT:
                return "Chờ nhà cái";
            default:
                return string.Empty;
        }
    }

    private static string GetSlotName(int slotId)
    {
        switch (slotId)
        {
            case 0:
                return "Chẵn";
            case 1:
                return "Lẻ";
            default:
                return slotId.ToString();
        }
    }

    private void ShowBowl(bool isShow)
    {
        objBowl.SetActive(isShow);
        for (int i = 0; i < lstCoin.Count; i++)
        {
            lstCoin[i].gameObject.SetActive(!isShow);
        }
    }

    private SeatView GetSeatView(int seatId)
    {
        return seatId >= 0 && seatId < lstSeat.Count ? lstSeat[seatId] : null;
    }

    private SlotView GetSlotView(int slotId)
    {
        return slotId >= 0 && slotId < lstSlot.Count ? lstSlot[slotId] : null;
    }

    private Transform GetChipPlace(int seatId)
    {
        SeatView seat = GetSeatView(seatId);
        return seat != null ? seat.transform : tfPlayerStand;
    }

    private Transform GetMasterPlace()
    {
        SeatView master = GetSeatView(Seat.MASTER);
        return master != null && master.player != null ? master.transform : tfDealer;
    }

    private Player GetPlayer(string userId)
    {
        Player player;
        return userId != null && players.TryGetValue(userId, out player) ? player : null;
    }

    private long GetUserMoney()
    {
        return ClientConfigs.BetType == 0 ? ClientConfigs.User.money : ClientConfigs.User.money_k;
    }

    /// <summary>
    /// The local user's balance of the table's money type, shown on every money view.
    /// </summary>
    private void SetUserMoney(long money)
    {
        if (ClientConfigs.BetType == 0)
        {
            ClientConfigs.User.money = money;
        }
        else
        {
            ClientConfigs.User.money_k = money;
        }
        Broadcast.UpdateUserMoney(money, ClientConfigs.BetType);
    }
}
