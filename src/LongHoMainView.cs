/*
 * Runs the Long Ho mini game view. Enter and reconnect requests go to both rooms, and every
 * response and push for a room already entered is stored in the shared LhoRoomInfo. Only the room
 * chosen by moneyType drives the screen: its step, countdown, totals and history. A step push into
 * BET clears the round. A pay push for the shown room plays the card reveal, marks the winner,
 * adds history and shows winnings. A pay push for the other room only updates money and messages.
 * Step parsing, the round clock and balance updates all go through MiniTaiXiuMainView helpers.
 */
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;
using Assets.Scripts.XocDia.Controllers.Api.LHO;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.TXM;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Long Ho (dragon-tiger) mini game. Like Tai Xiu it runs on server rounds: both rooms are
/// entered (869696 plays Ring, 896969 plays Xu) and kept in LhoRoomInfo; the player stakes on
/// Long (slot 0) or Ho (slot 1) during BET, and the pay push deals each side's cards.
/// </summary>
public class LongHoMainView : MiniGameSelect
{
    /// <summary>
    /// CurrentRoomId picks one of these two ids by moneyType. Elsewhere, any room id other than
    /// RoomKimId is treated as the Xu room (HasRoom, LhoBetResponse, UpdateUser).
    /// </summary>
    public const int RoomKimId = 869696;
    public const int RoomKimKhoaId = 896969;
    public const string GameId = "LHO";

    /// <summary>
    /// Set in AwakeView to the latest awakened view; this file never clears it.
    /// </summary>
    public static LongHoMainView Instance;

    /// <summary>
    /// 0 is Ring (room 869696), 1 is Xu; LongHoHistoryView reads it for its request.
    /// </summary>
    public int moneyType = 0;

    /// <summary>
    /// Follows only the shown room's step; OnBtnBetClicked refuses bets unless it is Bet.
    /// </summary>
    public Steps CurrentStep = Steps.Start;

    /// <summary>
    /// Filled in order from the pay push's longResult by SetCards; lstHoCard gets hoResult the same
    /// way.
    /// </summary>
    public List<LongHoCardView> lstLongCard;
    public List<LongHoCardView> lstHoCard;
    public LongHoHistoryDetail historyDetail;
    public LongHoHistoryView historyView;
    public Transform historyParent;

    public Text txtCountDown;
    public Text txtStepText;
    public Text txtRoundId;
    public Text txtTotalLong;
    public Text txtTotalHo;
    public Text txtUserBetLong;
    public Text txtUserBetHo;
    public Text txtCountLong;
    public Text txtCountHo;
    public Text txtCurrentBet;
    public GameObject objLongWin;
    public GameObject objHoWin;
    public Text txtLongResult;
    public Text txtHoResult;

    /// <summary>
    /// Each side's five cards make a poker hand; the pay push names it by index (longResultType,
    /// hoResultType), the stronger hand wins.
    /// </summary>
    static readonly string[] HandNames = { "Mậu thầu", "Đôi", "Thú", "Sám cô", "Sảnh", "Thùng", "Cù lũ", "Tứ quý", "Thùng phá sảnh" };

    LhoEnterApi lhoEnterApi;
    LhoReconnectApi lhoReconnectApi;
    LHOBetApi lhoBetApi;
    LhoStepPushApi lhoStepPushApi;
    LhoBetPushApi lhoBetPushApi;
    LhoPayPushApi lhoPayPushApi;

    /// <summary>
    /// kimInfo and kimKInfo stay null until that room's enter response arrives, which is what
    /// HasRoom and HasBothRooms test.
    /// </summary>
    LhoRoomInfo roomInfo = new LhoRoomInfo();
    /// <summary>
    /// Replaced by the shown room's enter response; OnBtnSelectBetClicked indexes into it.
    /// </summary>
    List<int> betValues = new List<int>();
    /// <summary>
    /// Zero means no chip picked yet, and OnBtnBetClicked then sends nothing.
    /// </summary>
    long currentBet = 0;
    /// <summary>
    /// Oldest first; AddHistory evicts from index 0 and treats the last entry as the newest round.
    /// </summary>
    List<Transform> lstHistory = new List<Transform>();
    const int TotalHistoryToShow = 16;
    /// <summary>
    /// Handed back to RestartCountDown so a new step replaces the running clock instead of starting
    /// a second one.
    /// </summary>
    Coroutine countDownCoroutine;

    /// <summary>
    /// Enter and reconnect share LhoEnterResponse, so a reconnect rebuilds the view exactly as a
    /// fresh entry does.
    /// </summary>
    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;

        lhoEnterApi = new LhoEnterApi();
        lhoEnterApi.attachViewBase(this);
        lhoEnterApi.handler = LhoEnterResponse;

        lhoReconnectApi = new LhoReconnectApi();
        lhoReconnectApi.attachViewBase(this);
        lhoReconnectApi.handler = LhoEnterResponse;

        lhoBetApi = new LHOBetApi();
        lhoBetApi.attachViewBase(this);
        lhoBetApi.handler = LhoBetResponse;

        lhoStepPushApi = new LhoStepPushApi();
        lhoStepPushApi.attachViewBase(this);
        lhoStepPushApi.handler = LhoStepPush;

        lhoBetPushApi = new LhoBetPushApi();
        lhoBetPushApi.attachViewBase(this);
        lhoBetPushApi.handler = LhoBetPush;

        lhoPayPushApi = new LhoPayPushApi();
        lhoPayPushApi.attachViewBase(this);
        lhoPayPushApi.handler = LhoPayPush;
    }

    protected override void OnEnable()
    {
        // Each enable re-enters both rooms, so the view is rebuilt from server state every time it
        // shows; with no logged-in user nothing is requested.
        base.OnEnable();
        if (ClientConfigs.User == null)
        {
            return;
        }
        // Both rooms are entered so pushes for the hidden room can still update roomInfo and
        // balances.
        lhoEnterApi.sendRequest(RoomKimId);
        lhoEnterApi.sendRequest(RoomKimKhoaId);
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
        lhoReconnectApi.sendRequest(RoomKimId);
        lhoReconnectApi.sendRequest(RoomKimKhoaId);
    }

    int CurrentRoomId
    {
        get
        {
            return moneyType == 0 ? RoomKimId : RoomKimKhoaId;
        }
    }

    TXM0_Response CurrentInfo
    {
        get
        {
            return moneyType == 0 ? roomInfo.kimInfo : roomInfo.kimKInfo;
        }
    }

    bool HasBothRooms
    {
        get
        {
            return roomInfo.kimInfo != null && roomInfo.kimKInfo != null;
        }
    }

    void LhoEnterResponse(TXM0_Response response)
    {
        // Stored for either room before the room check, so the hidden room's data is ready when
        // the player switches to it.
        roomInfo.setInfo(response);
        if (response.roomId != CurrentRoomId)
        {
            return;
        }
        if (response.betValues != null && response.betValues.Count > 0)
        {
            betValues = response.betValues;
            // Picks the first chip only when none is picked, so a chip chosen earlier is kept.
            if (currentBet == 0)
            {
                OnBtnSelectBetClicked(0);
            }
        }
        txtRoundId.text = "#" + response.roundId;
        if (response.step != null)
        {
            CurrentStep = MiniTaiXiuMainView.GetStep(response.step.state);
            ShowStepText();
            StartCountDown(response.step);
        }
        // A freshly entered view shows no result until the next pay push.
        objLongWin.SetActive(false);
        objHoWin.SetActive(false);
        UpdateTotals();
        // A null history is treated as empty, which clears the shown items.
        InitHistory(response.history != null ? response.history : new List<RoundHistory>());
    }

    void LhoStepPush(TXM2_Push response)
    {
        if (response.step == null)
        {
            return;
        }
        // LhoRoomInfo.step writes into both rooms, so it waits until both have been entered.
        if (HasBothRooms)
        {
            roomInfo.step(response);
        }
        if (response.roomId != CurrentRoomId)
        {
            return;
        }
        // Step, round id and clock change only for the shown room; the hidden room's step is kept
        // only in roomInfo.
        CurrentStep = MiniTaiXiuMainView.GetStep(response.step.state);
        txtRoundId.text = "#" + response.roundId;
        if (CurrentStep == Steps.Bet)
        {
            // New round: totals start from zero and last round's winner marks and hands go.
            roomInfo.reset();
            objLongWin.SetActive(false);
            objHoWin.SetActive(false);
            txtLongResult.text = string.Empty;
            txtHoResult.text = string.Empty;
        }
        ShowStepText();
        UpdateTotals();
        StartCountDown(response.step);
    }

    void ShowStepText()
    {
        // Only Bet and Balance have a label; any other step blanks it.
        switch (CurrentStep)
        {
            case Steps.Bet:
                txtStepText.text = "Đặt cược";
                break;
            case Steps.Balance:
                txtStepText.text = "Chờ kết quả";
                break;
            default:
                txtStepText.text = string.Empty;
                break;
        }
    }

    /// <summary>
    /// The round clock runs as Tai Xiu's: whole seconds left, shown with two digits.
    /// </summary>
    void StartCountDown(TXMStep step)
    {
        // The lambda receives the whole seconds left; e.g. 7 is shown as "07".
        countDownCoroutine = MiniTaiXiuMainView.RestartCountDown(countDownCoroutine, step, time => txtCountDown.text = time.ToString("00"));
    }

    /// <summary>
    /// Slot 0 (big) is Long, any other slot Ho, as LhoRoomInfo stores them.
    /// </summary>
    void UpdateTotals()
    {
        TXM0_Response info = CurrentInfo;
        // Null while the shown room has not been entered; the labels then keep their old values.
        if (info == null)
        {
            return;
        }
        txtTotalLong.text = StringClass.FormatFormMoney(info.totalBetBig);
        txtTotalHo.text = StringClass.FormatFormMoney(info.totalBetSmall);
        txtUserBetLong.text = StringClass.FormatFormMoney(info.userBetBig);
        txtUserBetHo.text = StringClass.FormatFormMoney(info.userBetSmall);
        txtCountLong.text = info.bigCount.ToString();
        txtCountHo.text = info.smallCount.ToString();
    }

    bool HasRoom(int roomId)
    {
        // Ids other than RoomKimId are checked against kimKInfo.
        return roomId == RoomKimId ? roomInfo.kimInfo != null : roomInfo.kimKInfo != null;
    }

    /// <summary>
    /// The player's own bet: cash is the balance left in the room's currency.
    /// </summary>
    void LhoBetResponse(TXM3_Response response)
    {
        if (HasRoom(response.roomId))
        {
            roomInfo.userBet(response);
        }
        // The balance is set even if the room's info is not stored yet: index 0 for RoomKimId, 1
        // for any other room.
        MiniTaiXiuMainView.SetUserMoney(response.roomId == RoomKimId ? 0 : 1, response.cash);
        UpdateTotals();
    }

    void LhoBetPush(TXM3_Response response)
    {
        // Unlike LhoBetResponse, no balance changes here; totals are redrawn only when the room is
        // known, and UpdateTotals still shows the current room only.
        if (HasRoom(response.roomId))
        {
            roomInfo.userBet(response);
            UpdateTotals();
        }
    }

    void LhoPayPush(LHO5_Push response)
    {
        if (HasRoom(response.roomId))
        {
            roomInfo.pay(response);
        }
        if (response.roomId == CurrentRoomId)
        {
            UpdateTotals();
            // Started on IEnumeratorHelper so the reveal keeps running if this view is hidden
            // mid-animation.
            Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowResult(response));
        }
        else
        {
            // The hidden room's round gets no animation, only balance, win and refund messages.
            UpdateUser(response);
        }
    }

    /// <summary>
    /// The cards spin for a second, stop on the dealt ones, then the winner is marked, the round
    /// joins the history and the money is shown.
    /// </summary>
    IEnumerator ShowResult(LHO5_Push response)
    {
        for (int i = 0; i < lstLongCard.Count; i++)
        {
            lstLongCard[i].SpinCard();
        }
        for (int i = 0; i < lstHoCard.Count; i++)
        {
            lstHoCard[i].SpinCard();
        }
        yield return new WaitForSeconds(1);
        SetCards(response.longResult, lstLongCard);
        SetCards(response.hoResult, lstHoCard);
        yield return new WaitForSeconds(2);

        txtLongResult.text = HandText(response.longResultType, response.longResult);
        txtHoResult.text = HandText(response.hoResultType, response.hoResult);

        // dragon true marks Long, and the history result 0 matches AddHistory's "Long" prefab.
        objLongWin.SetActive(response.dragon);
        objHoWin.SetActive(!response.dragon);
        AddHistory(new RoundHistory { roundId = response.roundId, result = response.dragon ? 0 : 1 }, true);
        UpdateUser(response);
    }

    void SetCards(string[] cards, List<LongHoCardView> views)
    {
        // With no cards the views are left as SpinCard set them; otherwise cards and views are
        // paired up to the shorter of the two lists.
        if (cards == null)
        {
            return;
        }
        for (int i = 0; i < cards.Length && i < views.Count; i++)
        {
            views[i].SetUpResult(cards[i]);
        }
    }

    /// <summary>
    /// The hand's name and its cards, e.g. "Đôi: A♥ A♠ 10♦ 7♣ 2♥".
    /// </summary>
    string HandText(int resultType, string[] cards)
    {
        // An out-of-range type gives an empty name. Null cards return just the name, without the
        // colon.
        string text = resultType >= 0 && resultType < HandNames.Length ? HandNames[resultType] : string.Empty;
        if (cards == null)
        {
            return text;
        }
        string[] numbers = { "", "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        string[] suits = { "♥", "♦", "♣", "♠" };
        List<string> names = new List<string>();
        foreach (string name in cards)
        {
            Card card = new Card(name);
            // Cards whose number or suit fall outside the tables are dropped. Index 0 of numbers
            // is empty and is excluded by the > 0 check; e.g. number 1 with suit 0 gives "A♥".
            if (card.CardNumber > 0 && card.CardNumber < numbers.Length && card.CardType >= 0 && card.CardType < suits.Length)
            {
                names.Add(numbers[card.CardNumber] + suits[card.CardType]);
            }
        }
        return text + ": " + string.Join(" ", names.ToArray());
    }

    void UpdateUser(LHO5_Push response)
    {
        // The currency label comes from the pushed room, not from the room on screen.
        string unit = response.roomId == RoomKimId ? " Ring" : " Xu";
        if (response.user != null)
        {
            MiniTaiXiuMainView.UpdateUserMoney(response.user.money, response.user.money_k, moneyType);
        }
        // A loss or zero win shows no popup; a refund is shown separately from any win.
        if (response.winMoney > 0)
        {
            DialogManager.ShowReceiveMoney("+" + StringClass.FormatFormMoney(response.winMoney) + unit);
        }
        if (response.refund != null && response.refund.refundMoney > 0)
        {
            DialogManager.ShowNotification("Hoàn trả " + StringClass.FormatFormMoney(response.refund.refundMoney) + unit);
        }
    }

    #region history

    void InitHistory(List<RoundHistory> history)
    {
        ClearHistory();
        // Only the newest 16 are shown; e.g. 20 entries give start 4, entries 4 to 19 are added,
        // and only entry 19 is flagged as last.
        int start = history.Count > TotalHistoryToShow ? history.Count - TotalHistoryToShow : 0;
        for (int i = start; i < history.Count; i++)
        {
            AddHistory(history[i], i == history.Count - 1);
        }
    }

    /// <summary>
    /// Items come from the "LongHoHistory" pool: prefab "Long" for a Long win (result 0), "Ho"
    /// otherwise. The oldest item goes once more than 16 are shown.
    /// </summary>
    void AddHistory(RoundHistory roundHistory, bool isTheLast)
    {
        SpawnPool pool = PoolManager.Pools["LongHoHistory"];
        if (pool == null)
        {
            return;
        }
        if (lstHistory.Count > 0)
        {
            LongHoHistoryRoundItemView lastItem = lstHistory[lstHistory.Count - 1].GetComponent<LongHoHistoryRoundItemView>();
            if (lastItem != null)
            {
                // Only the newest item keeps its highlight animation.
                lastItem.SetAnim(false);
            }
        }
        // Evicting before spawning keeps at most 16 items on screen.
        if (lstHistory.Count >= TotalHistoryToShow)
        {
            Transform itemToRemove = lstHistory[0];
            lstHistory.RemoveAt(0);
            pool.Despawn(itemToRemove, pool.transform);
        }
        Transform itemObj = pool.Spawn(roundHistory.result == 0 ? "Long" : "Ho", historyParent);
        LongHoHistoryRoundItemView item = itemObj.GetComponent<LongHoHistoryRoundItemView>();
        if (item != null)
        {
            item.Init(roundHistory, isTheLast);
        }
        lstHistory.Add(itemObj);
    }

    /// <summary>
    /// Items go back under the pool's own transform so they can be respawned; the list is cleared
    /// even when the pool is missing.
    /// </summary>
    void ClearHistory()
    {
        SpawnPool pool = PoolManager.Pools["LongHoHistory"];
        for (int i = 0; i < lstHistory.Count; i++)
        {
            if (pool != null)
            {
                pool.Despawn(lstHistory[i], pool.transform);
            }
        }
        lstHistory.Clear();
    }

    public void ShowHistoryDetail(RoundHistory history)
    {
        // moneyType is passed so the detail dialog reads the round in the shown room's currency.
        historyDetail.Init(history, moneyType);
        historyDetail.ShowDialog();
    }

    #endregion

    #region Button clicked

    /// <summary>
    /// Picks the chip by its index in the room's bet values.
    /// </summary>
    public void OnBtnSelectBetClicked(int index)
    {
        // An out-of-range index is ignored and the previous chip stays selected.
        if (index >= 0 && index < betValues.Count)
        {
            currentBet = betValues[index];
            txtCurrentBet.text = StringClass.FormatFormMoney(currentBet);
        }
    }

    /// <summary>
    /// Stakes the selected chip on Long (slot 0) or Ho (slot 1); only during BET and within the
    /// balance of the room's currency.
    /// </summary>
    public void OnBtnBetClicked(int slot)
    {
        if (CurrentStep != Steps.Bet || currentBet <= 0)
        {
            return;
        }
        // Checked against the cached balance of the shown room's currency; e.g. a 10000 chip with
        // 5000 left shows the notice and sends no request.
        long available = moneyType == 0 ? ClientConfigs.User.money : ClientConfigs.User.money_k;
        if (currentBet > available)
        {
            DialogManager.ShowNotification("Quý khách không đủ tiền để đặt cược.");
            return;
        }
        lhoBetApi.sendRequest(CurrentRoomId, slot, ClientConfigs.User.userId, currentBet, moneyType);
    }

    public void OnBtnSwitchMoneyTypeClicked()
    {
        // Only the newly shown room is re-entered; its response then matches CurrentRoomId and
        // rebuilds the screen.
        moneyType = moneyType == 0 ? 1 : 0;
        lhoEnterApi.sendRequest(CurrentRoomId);
    }

    public void OnBtnHistoryClicked()
    {
        historyView.gameObject.SetActive(true);
    }

    public void OnBtnTopHonorsClicked()
    {
        TopHonorView.Instance.ShowTopHonorByGameId(GameId, string.Empty);
    }

    public void OnBtnCloseClicked()
    {
        HideDialog();
    }

    public void OnSelectClicked()
    {
        // Selects this game by its GameEnum value through TopManager.
        TopManager.Instance.SelectMiniGame(GameEnum.PokerLongHo, 0);
    }

    #endregion
}
