/*
 * Runs a popup slot mini game. Entering a room sends an enter request, and its reply stores the
 * room data, the free-spin count and the line price. A spin first checks the balance, then sends
 * every line with that price. The play reply deducts the stake and hands off to a coroutine that
 * animates the reels, fills the bonus row, lights the paid lines, shows the win and money, and can
 * start the next auto spin. The shared flags roomData, isSpinning and freeCount gate the buttons,
 * so spin and bet changes do nothing until an enter reply has set roomData.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.ROM;
using Assets.Scripts.XocDia.Controllers.Api.SL3;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.SL3;
using Assets.Scripts.XocDia.Network.SL3_;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slot 33 mini game (popup opened by TopManager.ShowGameSlot33): enters room N (sl3,0) with the
/// chosen money type, spins every line (sl3,1) on three reels plus a row of bonus symbols, and
/// shows the round id from the sl3,4 push.
/// </summary>
public class Slot33MainView : MiniGameSelect
{
    /// <summary>
    /// Passed to TopHonorView together with the room number to select this game's honors list.
    /// </summary>
    public const string GameId = "sl3";

    /// <summary>
    /// Set in AwakeView, so it refers to the most recently awakened popup.
    /// </summary>
    public static Slot33MainView Instance;

    /// <summary>
    /// Reel i is given results[i] from the play reply by SlotMachineMainView.SpinReels.
    /// </summary>
    public List<ReelView> lstReel;
    /// <summary>
    /// Bonus row (SymbolView.SymbolType.Bonus) filled from extraResult.
    /// </summary>
    public List<SymbolView> lstBonusSymbol;
    /// <summary>
    /// Renderer k draws line k+1, because ShowLines subtracts 1 from each lineId.
    /// </summary>
    public List<SlotLineRender> lstLineRender;

    public List<Sprite> lstSymbolSprite;
    /// <summary>
    /// Used in place of the normal sprite during a free spin, but only for symbol indices below
    /// this list's count.
    /// </summary>
    public List<Sprite> lstFreeSpinSymbolSprite;
    public List<Sprite> lstBonusSprite;

    public Text txtMoney;
    public Text txtWin;
    public Text txtTotalBet;
    public Text txtFreeSpin;
    public Text txtRoundId;
    public Text txtWinUserMoney;

    /// <summary>
    /// Sets both the lines sent (1 to lineCount) and the total bet; at 8 lines and a line price of
    /// 100 the bet text shows 800.
    /// </summary>
    public int lineCount = 8;
    /// <summary>
    /// With three reels, a spinTime of 1.2 and a reelDelay of 0.2, the result waits 0.2 + 1.2 + 2 ×
    /// 0.2 + 0.3 = 2.1 seconds.
    /// </summary>
    public float spinTime = 1.2f;
    public float reelDelay = 0.2f;

    /// <summary>
    /// 0 plays Ring, 1 Xu.
    /// </summary>
    public int moneyType = 0;

    SL3EnterApi sl3EnterApi;
    SL3ReconnectApi sl3ReconnectApi;
    SL3PlayApi sl3PlayApi;
    SL3StepPushApi sl3StepPushApi;
    RoomMiniGameOutApi roomMiniGameOutApi;

    /// <summary>
    /// Stays null until an enter or reconnect reply arrives, and is cleared on leaving. Spin, bet
    /// and reconnect do nothing while it is null.
    /// </summary>
    SL3_0_Response roomData;
    /// <summary>
    /// Room number sent with the enter request and used to pick the top-honors board; it defaults
    /// to 1.
    /// </summary>
    int slotIndex = 1;
    /// <summary>
    /// Kept when the room changes and reset to 0 only if the new room has fewer prices.
    /// </summary>
    int currentBetIndex;
    int oneLinePrice;
    /// <summary>
    /// Above zero, the next spin is free: the balance check is skipped and no stake is deducted
    /// locally.
    /// </summary>
    int freeCount;
    /// <summary>
    /// Set when a play request is sent and cleared when its result has been shown or an error
    /// arrives. It blocks spin, bet and money-type changes in between.
    /// </summary>
    bool isSpinning;
    bool isAutoSpin;

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;

        sl3EnterApi = new SL3EnterApi();
        // Each API object is bound to this view and given the method its reply calls. Reconnect
        // reuses the enter handler because both replies are SL3_0_Response.
        sl3EnterApi.attachViewBase(this);
        sl3EnterApi.handler = SL3EnterResponse;

        sl3ReconnectApi = new SL3ReconnectApi();
        sl3ReconnectApi.attachViewBase(this);
        sl3ReconnectApi.handler = SL3EnterResponse;

        sl3PlayApi = new SL3PlayApi();
        sl3PlayApi.attachViewBase(this);
        sl3PlayApi.handler = SL3PlayResponse;
        // Only the play request has an error handler, and that handler is what releases isSpinning
        // and stops auto spin after a rejected spin.
        sl3PlayApi.handlerError = SL3PlayError;

        sl3StepPushApi = new SL3StepPushApi();
        sl3StepPushApi.attachViewBase(this);
        sl3StepPushApi.handler = SL3StepPush;

        roomMiniGameOutApi = new RoomMiniGameOutApi();
        roomMiniGameOutApi.attachViewBase(this);
        roomMiniGameOutApi.handler = RoomMiniGameOutResponse;
    }

    /// <summary>
    /// Opens Slot 33 number index; TopManager calls it instead of ShowDialog so the room is known
    /// before entering.
    /// </summary>
    public void ShowGame(int index)
    {
        // Stored before either branch so the enter request, sent here or from OnEnable, uses the
        // new room number.
        slotIndex = index;
        // When the object is already active, OnEnable will not run again, so the selection and the
        // enter request are made here.
        if (gameObject.activeSelf)
        {
            SelectedThisMiniGame();
            EnterRoom();
        }
        else
        {
            ShowDialog();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Every activation re-enters the room, so reopening the popup fetches fresh room data.
        EnterRoom();
    }

    void EnterRoom()
    {
        // Without a logged-in user there is no balance to show, so nothing is sent.
        if (ClientConfigs.User == null)
        {
            return;
        }
        // Cleared so that a spin left pending from the previous room cannot block input in the new
        // one.
        isSpinning = false;
        UpdateMoneyText();
        for (int i = 0; i < lstReel.Count; i++)
        {
            // Random symbols fill the reels until a real result arrives.
            lstReel[i].RandomSymbols();
        }
        sl3EnterApi.sendRequest(moneyType, slotIndex);
    }

    /// <summary>
    /// Called by TopManager.CallAllGameReconnect after the session is restored.
    /// </summary>
    public void CallReconnect()
    {
        if (roomData != null)
        {
            sl3ReconnectApi.sendRequest(roomData.roomId);
        }
    }

    void SL3EnterResponse(SL3_0_Response response)
    {
        roomData = response;
        // The server's money type replaces the local choice, so later balance checks read the
        // matching wallet.
        moneyType = response.moneyType;
        freeCount = response.freeCount;
        txtFreeSpin.text = freeCount.ToString();
        // A null or empty price list keeps the previous line price.
        if (response.oneLinePrices != null && response.oneLinePrices.Count > 0)
        {
            // For example, bet index 3 in a room with two prices falls back to index 0.
            if (currentBetIndex >= response.oneLinePrices.Count)
            {
                currentBetIndex = 0;
            }
            oneLinePrice = response.oneLinePrices[currentBetIndex];
        }
        txtWinUserMoney.gameObject.SetActive(ServerConfigs.IsShowWinUserMoney);
        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);
        isSpinning = false;
        UpdateMoneyText();
        UpdateBetText();
    }

    void SL3StepPush(SL3_4_Push response)
    {
        // Shown prefixed with "#", for example "#1234".
        txtRoundId.text = "#" + response.roundId;
    }

    #region Sprites for SymbolView

    public Sprite GetSlotSprite(int index, bool isFreeSpin)
    {
        return SlotMachineMainView.PickSymbolSprite(lstSymbolSprite, lstFreeSpinSymbolSprite, index, isFreeSpin);
    }

    public Sprite GetBonusSprite(int index)
    {
        // An index outside the list gives a null sprite.
        return index >= 0 && index < lstBonusSprite.Count ? lstBonusSprite[index] : null;
    }

    #endregion

    long GetAvailableMoney()
    {
        // Type 0 reads money; any other value reads money_k.
        return moneyType == 0 ? ClientConfigs.User.money : ClientConfigs.User.money_k;
    }

    void UpdateMoneyText()
    {
        if (ClientConfigs.User != null)
        {
            txtMoney.text = StringClass.FormatFormMoney(GetAvailableMoney());
        }
    }

    void UpdateBetText()
    {
        // The cast to long comes before the multiply, so a large price times the line count cannot
        // overflow int.
        txtTotalBet.text = StringClass.FormatFormMoney((long)oneLinePrice * lineCount);
    }

    /// <summary>
    /// Every line is played; line numbers start from 1.
    /// </summary>
    List<int> GetLines()
    {
        // With lineCount 8 this gives the list 1, 2, … 8.
        List<int> lines = new List<int>();
        for (int i = 1; i <= lineCount; i++)
        {
            lines.Add(i);
        }
        return lines;
    }

    void SL3PlayResponse(SL3_1_Response response)
    {
        // Read from the count before this reply updates it. It decides whether the stake is
        // deducted and which sprite set the reels use.
        bool isFreeSpin = freeCount > 0;
        if (!isFreeSpin)
        {
            if (moneyType == 0)
            {
                // Shows the balance after the stake while the reels spin; the final balance comes
                // from response.user once they stop.
                ClientConfigs.User.money = response.moneyAfterBet;
            }
            else
            {
                ClientConfigs.User.money_k = response.moneyAfterBet;
            }
            UpdateMoneyText();
        }
        // The win is cleared during the spin and filled in when the reels have stopped.
        txtWin.text = "0";
        // Runs on the shared helper so the result still lands if the popup is closed meanwhile.
        Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowSpinResult(response, isFreeSpin));
    }

    IEnumerator ShowSpinResult(SL3_1_Response response, bool isFreeSpin)
    {
        // Waits for the duration SpinReels returns, so everything below happens after the last
        // reel lands.
        yield return new WaitForSeconds(SlotMachineMainView.SpinReels(lstReel, response.results, spinTime, reelDelay, isFreeSpin));

        if (response.extraResult != null)
        {
            // Fills only as many bonus symbols as both the row and extraResult have.
            for (int i = 0; i < lstBonusSymbol.Count && i < response.extraResult.Count; i++)
            {
                lstBonusSymbol[i].SetImage(response.extraResult[i], isFreeSpin);
            }
        }
        ShowLines(response.lineResults);
        txtWin.text = StringClass.FormatFormMoney(response.win);
        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);
        // Both wallets are replaced by the server's values, then the current wallet's balance is
        // broadcast.
        if (response.user != null)
        {
            ClientConfigs.User.money = response.user.money;
            ClientConfigs.User.money_k = response.user.money_k;
            UpdateMoneyText();
            Broadcast.UpdateUserMoney(GetAvailableMoney(), moneyType);
        }
        SlotMachineMainView.ShowWin(response.payHu, response.win);
        // The count from this reply decides whether the next spin is free.
        freeCount = response.freeCount;
        txtFreeSpin.text = freeCount.ToString();
        // Input is released only after the whole result has been shown.
        isSpinning = false;
        // Because the coroutine runs on the shared helper, this check stops auto spin from
        // chaining while the popup is closed.
        if (isAutoSpin && gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(1);
            OnBtnSpinClicked();
        }
    }

    void ShowLines(List<LineResult> lineResults)
    {
        // Every line is switched off first, so lines from the previous spin do not stay lit; a
        // null result leaves them all off.
        for (int i = 0; i < lstLineRender.Count; i++)
        {
            lstLineRender[i].SetImageEnable(false);
        }
        if (lineResults == null)
        {
            return;
        }
        for (int i = 0; i < lineResults.Count; i++)
        {
            // Converts the 1-based lineId to a renderer index; out-of-range ids are skipped.
            int index = lineResults[i].lineId - 1;
            if (index >= 0 && index < lstLineRender.Count)
            {
                lstLineRender[index].SetImageEnable(true);
            }
        }
    }

    void SL3PlayError(ErrorMessage errorMessage)
    {
        // Both flags are reset so the player can retry; an error also ends auto spin.
        isSpinning = false;
        isAutoSpin = false;
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", errorMessage.message, null, null, null, null);
    }

    #region Button clicked

    public void OnBtnSpinClicked()
    {
        // Ignored while a spin is pending, before the enter reply, or without a logged-in user.
        if (isSpinning || roomData == null || ClientConfigs.User == null)
        {
            return;
        }
        // Skipped while free spins remain. Example: a price of 100 on 8 lines with a balance of
        // 700 gives 800 > 700, so a notice is shown and auto spin stops.
        if (freeCount == 0 && (long)oneLinePrice * lineCount > GetAvailableMoney())
        {
            isAutoSpin = false;
            DialogManager.ShowNotification("Quý khách không đủ tiền để quay.");
            return;
        }
        isSpinning = true;
        for (int i = 0; i < lstReel.Count; i++)
        {
            // Clears the previous result's symbol effects before the new request.
            lstReel[i].ClearEffect();
        }
        sl3PlayApi.sendRequest(GetLines(), roomData.roomId, oneLinePrice);
    }

    public void OnBtnAutoSpinClicked()
    {
        // Turning it on starts a spin at once. Turning it off lets the current spin finish but
        // stops the next one from being chained.
        isAutoSpin = !isAutoSpin;
        if (isAutoSpin)
        {
            OnBtnSpinClicked();
        }
    }

    /// <summary>
    /// Picks the line price by its index in the room's prices.
    /// </summary>
    public void OnBtnBetClicked(int index)
    {
        // Out-of-range indices, a missing room or a pending spin leave the bet unchanged.
        if (isSpinning || roomData == null || roomData.oneLinePrices == null || index < 0 || index >= roomData.oneLinePrices.Count)
        {
            return;
        }
        currentBetIndex = index;
        oneLinePrice = roomData.oneLinePrices[index];
        UpdateBetText();
    }

    /// <summary>
    /// Switching between Ring and Xu enters the room of the other money type.
    /// </summary>
    public void OnBtnSwitchMoneyTypeClicked()
    {
        if (isSpinning)
        {
            return;
        }
        // Flips between 0 and 1, and EnterRoom sends a new enter request with the new type.
        moneyType = moneyType == 0 ? 1 : 0;
        EnterRoom();
    }

    public void OnBtnTopHonorsClicked()
    {
        TopHonorView.Instance.ShowTopHonorByGameId(GameId, slotIndex.ToString());
    }

    public void OnBtnCloseClicked()
    {
        // Stopped first so that a result still pending does not chain another spin.
        isAutoSpin = false;
        // The leave request is sent only for a positive room id; otherwise the popup closes
        // locally at once.
        if (roomData != null && roomData.roomId > 0)
        {
            roomMiniGameOutApi.sendRequest(roomData.roomId);
        }
        else
        {
            RoomMiniGameOutResponse(null);
        }
    }

    void RoomMiniGameOutResponse(User response)
    {
        if (response != null)
        {
            ClientConfigs.User.UpdateUser(response);
        }
        // Cleared so spin, bet and reconnect stay inactive until the next enter reply.
        roomData = null;
        HideDialog();
    }

    public void OnSelectClicked()
    {
        // Tells TopManager which mini game and room number are now selected.
        TopManager.Instance.SelectMiniGame(GameEnum.Slot33, slotIndex);
    }

    #endregion
}
