/*
 * Runs the full-screen slot scene. StartView takes the room number from the scene name and either
 * reconnects to a stored room or enters a new one. The enter reply stores the room, line price and
 * free spins, asks for the pot, and resumes any open bonus game. A spin sends the selected lines,
 * converted to 1-based numbers. Its reply deducts the stake, and a coroutine animates the reels,
 * lights the paid lines and updates money, then either enters the bonus game the server named or
 * chains an auto spin. currentMiniGameId is set while a bonus game is open; it blocks normal spins
 * and filters bonus play requests. The static SpinReels, PickSymbolSprite and ShowWin are shared
 * with Slot33MainView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.HUX;
using Assets.Scripts.XocDia.Controllers.Api.ROM;
using Assets.Scripts.XocDia.Controllers.Api.SLO;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Network.SLO;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main view of the "SlotMachine{N}" scene: enters slot room N (slo,0) with the money type picked
/// in the lobby, spins the chosen lines (slo,1) on the reels and runs the bonus game the server
/// names by miniGameId (slo,2 / slo,3): "0" treasure, "1" slot spin, "2" double, "4" the VQMM
/// wheel in VQMMMiniView.
/// </summary>
public class SlotMachineMainView : ViewBase
{
    /// <summary>
    /// Compared case-insensitively with the stored game id and with each pot reply's game id, and
    /// sent with pot requests.
    /// </summary>
    public const string GameId = "slo";

    public static SlotMachineMainView Instance;

    public List<ReelView> lstReel;
    public List<SlotLineRender> lstLineRender;
    /// <summary>
    /// Holds the line selection; it reports changes back through UpdateLineSelected after SetTarget
    /// in AwakeView.
    /// </summary>
    public SelectLineView selectLineView;
    public VQMMMiniView vqmmMiniView;
    public ScatterTable scatterTable;
    public GameObject objPayTable;

    /// <summary>
    /// Symbol sprites by index (0 to 10); the free-spin set replaces them during free spins.
    /// </summary>
    public List<Sprite> lstSymbolSprite;
    public List<Sprite> lstFreeSpinSymbolSprite;
    /// <summary>
    /// Indexed by GetSlotMiniGameSprite; an index outside the list gives null.
    /// </summary>
    public List<Sprite> lstMiniGameSprite;

    public Text txtMoney;
    public Text txtWin;
    public Text txtTotalBet;
    public Text txtLineCount;
    public Text txtBetPerLine;
    public Text txtFreeSpin;
    /// <summary>
    /// Shows the pot for the current bet index only.
    /// </summary>
    public Text txtPot;
    public Text txtWinUserMoney;

    /// <summary>
    /// Bonus games: treasure picking, the mini slot (its reels use the mini-game symbols) and the
    /// big/small double.
    /// </summary>
    public GameObject objTreasure;
    public GameObject objMiniSlot;
    public GameObject objDouble;
    /// <summary>
    /// Spun through SpinReels with the normal sprite set, never the free-spin set.
    /// </summary>
    public List<ReelView> lstMiniReel;
    public Text txtMiniGameWin;

    /// <summary>
    /// With five reels, the wait before showing a result is 0.2 + 1.5 + 4 × 0.2 + 0.3 = 2.8
    /// seconds.
    /// </summary>
    public float spinTime = 1.5f;
    public float reelDelay = 0.2f;

    SLOEnterApi sloEnterApi;
    SLOReconnectApi sloReconnectApi;
    SLOPlayApi sloPlayApi;
    SLOMiniGameEnterApi sloMiniGameEnterApi;
    SLOMiniGamePlayApi sloMiniGamePlayApi;
    SLOPotApi sloPotApi;
    SLOPotPushApi sloPotPushApi;
    RoomMiniGameOutApi roomMiniGameOutApi;

    /// <summary>
    /// Stays null until an enter or reconnect reply arrives; spin, bet, reconnect and bonus
    /// requests need it.
    /// </summary>
    SLO0_Response roomData;
    /// <summary>
    /// Room number as a string; pot replies for any other value are ignored.
    /// </summary>
    string subGameId;
    /// <summary>
    /// Starts from the lobby choice in ClientConfigs.BetType, then the enter reply overwrites it.
    /// </summary>
    int moneyType;
    int currentBetIndex;
    int oneLinePrice;
    int freeCount;
    /// <summary>
    /// Zero-based indices of the selected lines, replaced whole by UpdateLineSelected.
    /// </summary>
    List<int> lines = new List<int>();
    bool isSpinning;
    bool isAutoSpin;
    /// <summary>
    /// Non-null while a bonus game is open. FinishMiniGame and CloseVQMMMini clear it.
    /// </summary>
    string currentMiniGameId;
    /// <summary>
    /// Holds only the latest callback given to SendVQMMSpin.
    /// </summary>
    UnityAction<SLOVQMMSpin_Response> vqmmCallback;
    /// <summary>
    /// Every effect spawned by GetEffect, kept so ClearEffects can return them to the pool.
    /// </summary>
    List<Transform> lstEffect = new List<Transform>();

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;

        sloEnterApi = new SLOEnterApi();
        sloEnterApi.attachViewBase(this);
        sloEnterApi.handler = SLOEnterResponse;

        sloReconnectApi = new SLOReconnectApi();
        sloReconnectApi.attachViewBase(this);
        // Reconnect reuses the enter handler because both replies are SLO0_Response.
        sloReconnectApi.handler = SLOEnterResponse;

        sloPlayApi = new SLOPlayApi();
        sloPlayApi.attachViewBase(this);
        sloPlayApi.handler = SLOPlayResponse;
        sloPlayApi.handlerError = SLOPlayError;

        sloMiniGameEnterApi = new SLOMiniGameEnterApi();
        sloMiniGameEnterApi.attachViewBase(this);
        // The bonus enter reply goes straight to StartMiniGame, the same path the room info uses
        // to resume a game.
        sloMiniGameEnterApi.handler = StartMiniGame;

        sloMiniGamePlayApi = new SLOMiniGamePlayApi();
        sloMiniGamePlayApi.attachViewBase(this);
        // One play API serves all bonus games, with a separate handler for each reply type.
        sloMiniGamePlayApi.handlerOpenTreasure = OpenTreasureResponse;
        sloMiniGamePlayApi.handlerSlotSpin = MiniSlotSpinResponse;
        sloMiniGamePlayApi.handlerDouble = DoubleResponse;
        sloMiniGamePlayApi.handlerVQMMSpin = VQMMSpinResponse;

        sloPotApi = new SLOPotApi();
        sloPotApi.attachViewBase(this);
        sloPotApi.handler = OnPotUpdate;

        sloPotPushApi = new SLOPotPushApi();
        sloPotPushApi.attachViewBase(this);
        // Pushed pot updates and pot replies share OnPotUpdate, which filters them by game and
        // room.
        sloPotPushApi.handler = OnPotUpdate;

        roomMiniGameOutApi = new RoomMiniGameOutApi();
        roomMiniGameOutApi.attachViewBase(this);
        roomMiniGameOutApi.handler = RoomMiniGameOutResponse;

        selectLineView.SetTarget(this);
        // All lines start selected, so the first spin plays every line unless the player changes
        // it.
        selectLineView.SelectAllLine();
        lines = selectLineView.GetLinesSelected();
    }

    /// <summary>
    /// The slot index N comes from the scene name "SlotMachine{N}" (the reconnect path sets
    /// ClientConfigs.SubGameId instead); the money type was chosen in LobbySlotSelectRoom.
    /// </summary>
    protected override void StartView()
    {
        base.StartView();
        string sceneName = SceneManager.GetActiveScene().name;
        // For example, "SlotMachine3" gives "3". A name that is exactly "SlotMachine", or that
        // does not start with it, falls back to ClientConfigs.SubGameId, or to "1" when that is
        // empty.
        subGameId = sceneName.StartsWith("SlotMachine") && sceneName.Length > "SlotMachine".Length
            ? sceneName.Substring("SlotMachine".Length)
            : (string.IsNullOrEmpty(ClientConfigs.SubGameId) ? "1" : ClientConfigs.SubGameId);
        moneyType = ClientConfigs.BetType;

        for (int i = 0; i < lstReel.Count; i++)
        {
            lstReel[i].RandomSymbols();
        }
        UpdateMoneyText();
        UpdateBetTexts();

        // A stored room for this game, for example after leaving mid-session, is rejoined instead
        // of entering a new one.
        if (!string.IsNullOrEmpty(ClientConfigs.GameId) && ClientConfigs.GameId.ToLower() == GameId && ClientConfigs.RoomId != 0)
        {
            sloReconnectApi.sendRequest(ClientConfigs.RoomId);
        }
        else
        {
            sloEnterApi.sendRequest(moneyType, subGameId);
        }
    }

    /// <summary>
    /// Called by TopManager.CallAllGameReconnect after the session is restored.
    /// </summary>
    public void CallReconnect()
    {
        if (roomData != null)
        {
            sloReconnectApi.sendRequest(roomData.roomId);
        }
    }

    void SLOEnterResponse(SLO0_Response response)
    {
        // The stored room is used once; a later reopen enters afresh.
        ClientConfigs.GameId = string.Empty;
        ClientConfigs.RoomId = 0;
        roomData = response;
        moneyType = response.moneyType;
        // When the reply has no sub game id, the scene-derived value is kept.
        if (!string.IsNullOrEmpty(response.subGameId))
        {
            subGameId = response.subGameId;
        }
        freeCount = response.freeCount;
        txtFreeSpin.text = freeCount.ToString();
        if (response.oneLinePrices != null && response.oneLinePrices.Count > 0)
        {
            if (currentBetIndex >= response.oneLinePrices.Count)
            {
                // For example, bet index 4 in a room with three prices falls back to index 0.
                currentBetIndex = 0;
            }
            oneLinePrice = response.oneLinePrices[currentBetIndex];
        }
        txtWinUserMoney.gameObject.SetActive(ServerConfigs.IsShowWinUserMoney);
        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);
        isSpinning = false;
        UpdateMoneyText();
        UpdateBetTexts();
        // Requested after subGameId is final, so OnPotUpdate's filter matches the reply.
        sloPotApi.sendRequest(GameId, subGameId);

        // A bonus game left open (for example before a reconnect) is resumed.
        if (response.miniGameInfo != null && !string.IsNullOrEmpty(response.miniGameInfo.id))
        {
            StartMiniGame(response.miniGameInfo);
        }
    }

    #region Sprites and effects for SymbolView

    public Sprite GetSlotSprite(int index, bool isFreeSpin)
    {
        return PickSymbolSprite(lstSymbolSprite, lstFreeSpinSymbolSprite, index, isFreeSpin);
    }

    /// <summary>
    /// The free-spin set replaces a symbol's sprite when it has one; Slot 33 picks its sprites the
    /// same way.
    /// </summary>
    public static Sprite PickSymbolSprite(List<Sprite> symbolSprites, List<Sprite> freeSpinSymbolSprites, int index, bool isFreeSpin)
    {
        // Example: with 8 free-spin sprites, index 9 during a free spin uses the normal sprite. A
        // negative index gives null from either list.
        List<Sprite> sprites = isFreeSpin && index < freeSpinSymbolSprites.Count ? freeSpinSymbolSprites : symbolSprites;
        return index >= 0 && index < sprites.Count ? sprites[index] : null;
    }

    public Sprite GetSlotMiniGameSprite(int index)
    {
        return index >= 0 && index < lstMiniGameSprite.Count ? lstMiniGameSprite[index] : null;
    }

    /// <summary>
    /// Effects of the special symbols come from the "SlotMachineEffect" pool, prefab "Effect{n}"
    /// for symbol n; they are handed back before each spin.
    /// </summary>
    public Transform GetEffect(Global.SymbolType type)
    {
        // A null pool means no effect is spawned and the caller gets null.
        SpawnPool pool = PoolManager.Pools["SlotMachineEffect"];
        if (pool == null)
        {
            return null;
        }
        // A symbol type with value 7, for example, spawns "Effect7". Each spawned effect is
        // recorded for later despawning.
        Transform effect = pool.Spawn("Effect" + (int)type);
        lstEffect.Add(effect);
        return effect;
    }

    void ClearEffects()
    {
        SpawnPool pool = PoolManager.Pools["SlotMachineEffect"];
        for (int i = 0; i < lstEffect.Count; i++)
        {
            if (pool != null && lstEffect[i] != null)
            {
                // Each recorded effect is returned under the pool's own transform. The list is
                // then cleared, so no effect is despawned twice.
                pool.Despawn(lstEffect[i], pool.transform);
            }
        }
        lstEffect.Clear();
        for (int i = 0; i < lstReel.Count; i++)
        {
            lstReel[i].ClearEffect();
        }
        for (int i = 0; i < lstLineRender.Count; i++)
        {
            // Restores the selected-line display that ShowLines had narrowed to the paid lines.
            lstLineRender[i].SetImageEnable(lines.Contains(i));
        }
    }

    #endregion

    #region Lines and bet

    /// <summary>
    /// From SelectLineView: zero-based line indices.
    /// </summary>
    public void UpdateLineSelected(List<int> lines)
    {
        // The list given by SelectLineView is kept as it is, and its count drives the bet texts
        // and the spin check.
        this.lines = lines;
        for (int i = 0; i < lstLineRender.Count; i++)
        {
            lstLineRender[i].SetImageEnable(lines.Contains(i));
        }
        UpdateBetTexts();
    }

    /// <summary>
    /// Line numbers as sent to the server start from 1.
    /// </summary>
    List<int> GetLineNumbers()
    {
        List<int> numbers = new List<int>();
        for (int i = 0; i < lines.Count; i++)
        {
            numbers.Add(lines[i] + 1);
        }
        return numbers;
    }

    void UpdateBetTexts()
    {
        txtLineCount.text = lines.Count.ToString();
        txtBetPerLine.text = StringClass.FormatFormMoney(oneLinePrice);
        // The cast to long comes before the multiply to avoid int overflow on large bets.
        txtTotalBet.text = StringClass.FormatFormMoney((long)oneLinePrice * lines.Count);
    }

    long GetAvailableMoney()
    {
        return moneyType == 0 ? ClientConfigs.User.money : ClientConfigs.User.money_k;
    }

    void UpdateMoneyText()
    {
        if (ClientConfigs.User != null)
        {
            txtMoney.text = StringClass.FormatFormMoney(GetAvailableMoney());
        }
    }

    /// <summary>
    /// Also called by VQMMMiniView after its wheel stops.
    /// </summary>
    public void UpdateMoney(UserResult user)
    {
        // A missing result or logged-out user leaves the balances unchanged.
        if (user == null || ClientConfigs.User == null)
        {
            return;
        }
        ClientConfigs.User.money = user.money;
        ClientConfigs.User.money_k = user.money_k;
        UpdateMoneyText();
        Broadcast.UpdateUserMoney(GetAvailableMoney(), moneyType);
    }

    void OnPotUpdate(SLOPot_Response response)
    {
        // Ignores pots of other games or rooms; a push for room "2" while in room "1" is dropped.
        if (response.gameId == null || response.gameId.ToLower() != GameId || response.subGameId != subGameId)
        {
            return;
        }
        // The pot amounts are indexed by bet index; an array too short for the current index
        // leaves the text unchanged.
        if (response.money != null && response.money.Length > currentBetIndex)
        {
            txtPot.text = StringClass.FormatFormMoney(response.money[currentBetIndex]);
        }
    }

    #endregion

    #region Spin

    void SLOPlayResponse(SLO1_Response response)
    {
        // Read before the reply updates freeCount. It decides whether the stake is deducted and
        // which sprite set is used.
        bool isFreeSpin = freeCount > 0;
        if (!isFreeSpin && ClientConfigs.User != null)
        {
            if (moneyType == 0)
            {
                // Shows the balance after the stake while the reels spin; the final balance comes
                // from response.user.
                ClientConfigs.User.money = response.moneyAfterBet;
            }
            else
            {
                ClientConfigs.User.money_k = response.moneyAfterBet;
            }
            UpdateMoneyText();
        }
        txtWin.text = "0";
        StartCoroutine(ShowSpinResult(response, isFreeSpin));
    }

    /// <summary>
    /// When the last reel has landed the paid lines light up and the win and money are shown.
    /// </summary>
    IEnumerator ShowSpinResult(SLO1_Response response, bool isFreeSpin)
    {
        // Waits for SpinReels' returned duration, so the steps below run after the last reel
        // lands.
        yield return new WaitForSeconds(SpinReels(lstReel, response.results, spinTime, reelDelay, isFreeSpin));

        ShowLines(response.lineResults);
        txtWin.text = StringClass.FormatFormMoney(response.win);
        // Sets both wallets from the server and broadcasts the current one.
        UpdateMoney(response.user);
        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);
        ShowWin(response.payHu, response.win);
        freeCount = response.freeCount;
        txtFreeSpin.text = freeCount.ToString();
        isSpinning = false;

        // A bonus game takes precedence over auto spin. Auto spin is resumed only by CloseVQMMMini
        // after the wheel; the other bonus games end without starting a spin.
        if (!string.IsNullOrEmpty(response.miniGameId))
        {
            sloMiniGameEnterApi.sendRequest(response.miniGameId, roomData.roomId);
        }
        else if (isAutoSpin)
        {
            yield return new WaitForSeconds(1);
            OnBtnSpinClicked();
        }
    }

    /// <summary>
    /// Only the paid lines stay lit.
    /// </summary>
    void ShowLines(List<LineResult> lineResults)
    {
        // With no paid lines, the selected-line display left by ClearEffects stays as it is.
        if (lineResults == null || lineResults.Count == 0)
        {
            return;
        }
        for (int i = 0; i < lstLineRender.Count; i++)
        {
            lstLineRender[i].SetImageEnable(false);
        }
        for (int i = 0; i < lineResults.Count; i++)
        {
            int index = lineResults[i].lineId - 1;
            if (index >= 0 && index < lstLineRender.Count)
            {
                lstLineRender[index].SetImageEnable(true);
            }
        }
    }

    /// <summary>
    /// Each reel stops reelDelay after the previous one; returns the seconds until the last has
    /// landed. The bonus mini slot and Slot 33 spin their reels the same way.
    /// </summary>
    public static float SpinReels(List<ReelView> reels, List<List<int>> results, float spinTime, float reelDelay, bool isFreeSpin)
    {
        // Stops at whichever is shorter, the reels or the results. Null results spin nothing, but
        // the full duration is still returned.
        for (int i = 0; i < reels.Count && results != null && i < results.Count; i++)
        {
            // Reel i starts its stop i × reelDelay later than the first reel.
            reels[i].Spin(results[i], spinTime, i * reelDelay, isFreeSpin);
        }
        // Adds 0.2 s before and 0.3 s after the last reel's stop; three reels at 1.2 s with a 0.2
        // s delay give 2.1 s.
        return 0.2f + spinTime + (reels.Count - 1) * reelDelay + 0.3f;
    }

    /// <summary>
    /// A pot win gets the pot effect, any other win the received-money popup (Slot 33 too).
    /// </summary>
    public static void ShowWin(long payHu, long win)
    {
        // A pot win shows only the pot effect, with no received-money popup for the same spin.
        if (payHu > 0)
        {
            TopEffect.ShowPotEffect(payHu);
        }
        else if (win > 0)
        {
            DialogManager.ShowReceiveMoney("+" + StringClass.FormatFormMoney(win));
        }
    }

    void SLOPlayError(ErrorMessage errorMessage)
    {
        // Both flags are reset so the player can retry; an error also ends auto spin.
        isSpinning = false;
        isAutoSpin = false;
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", errorMessage.message, null, null, null, null);
    }

    #endregion

    #region Bonus games

    /// <summary>
    /// The reply of slo,2 (or the open game in the room info) names the bonus game to show.
    /// </summary>
    void StartMiniGame(SLO2_Response response)
    {
        // Stored before the panel opens, so SendMiniGamePlay accepts requests for this game from
        // here on.
        currentMiniGameId = response.id;
        txtMiniGameWin.text = "0";
        switch (response.id)
        {
            case "0":
                objTreasure.SetActive(true);
                break;
            case "1":
                objMiniSlot.SetActive(true);
                break;
            case "2":
                objDouble.SetActive(true);
                break;
            case "4":
                vqmmMiniView.ShowDialog();
                // While auto spinning, the wheel view is asked to run its own auto-spin check.
                if (isAutoSpin)
                {
                    vqmmMiniView.CheckAutoSpin();
                }
                break;
        }
    }

    void SendMiniGamePlay(string miniGameId, object content)
    {
        // Drops requests without a room, or for a game other than the open one, such as a treasure
        // click after the treasure game finished.
        if (roomData == null || currentMiniGameId != miniGameId)
        {
            return;
        }
        sloMiniGamePlayApi.sendRequest(miniGameId, roomData.roomId, content);
    }

    public void OnBtnTreasureClicked(int index)
    {
        // The chosen chest's index is sent as the request content.
        SendMiniGamePlay("0", index);
    }

    void OpenTreasureResponse(SLOOpenTreasure_Response response)
    {
        // The running win is shown after each pick; the panel closes only on a finish reply.
        txtMiniGameWin.text = StringClass.FormatFormMoney(response.win);
        if (response.finish)
        {
            FinishMiniGame(objTreasure, response.user, response.win);
        }
    }

    public void OnBtnMiniSlotSpinClicked()
    {
        SendMiniGamePlay("1", string.Empty);
    }

    void MiniSlotSpinResponse(SLOSlotSpin_Response response)
    {
        StartCoroutine(ShowMiniSlotResult(response));
    }

    IEnumerator ShowMiniSlotResult(SLOSlotSpin_Response response)
    {
        // The mini reels use the normal sprite set and the same timing as the main reels.
        yield return new WaitForSeconds(SpinReels(lstMiniReel, response.results, spinTime, reelDelay, false));
        txtMiniGameWin.text = StringClass.FormatFormMoney(response.win);
        if (response.finish)
        {
            FinishMiniGame(objMiniSlot, response.user, response.win);
        }
    }

    /// <summary>
    /// 1 guesses big, 0 small.
    /// </summary>
    public void OnBtnDoubleClicked(int big)
    {
        SendMiniGamePlay("2", big);
    }

    void DoubleResponse(SLODouble_Response response)
    {
        txtMiniGameWin.text = StringClass.FormatFormMoney(response.win);
        if (response.finish)
        {
            // The double game's finish reply carries a free-spin count, which replaces the current
            // one.
            freeCount = response.freeCount;
            txtFreeSpin.text = freeCount.ToString();
            FinishMiniGame(objDouble, response.user, response.win);
        }
    }

    void FinishMiniGame(GameObject panel, UserResult user, long win)
    {
        // Hides the panel and clears the game id, which allows normal spins again, then applies
        // the final balances.
        panel.SetActive(false);
        currentMiniGameId = null;
        UpdateMoney(user);
        if (win > 0)
        {
            DialogManager.ShowReceiveMoney("+" + StringClass.FormatFormMoney(win));
        }
    }

    /// <summary>
    /// VQMMMiniView asks for each wheel turn; the reply goes back to its callback.
    /// </summary>
    public void SendVQMMSpin(UnityAction<SLOVQMMSpin_Response> callback)
    {
        // Stored before the request, so the reply from VQMMSpinResponse reaches the wheel that
        // asked for it.
        vqmmCallback = callback;
        SendMiniGamePlay("4", string.Empty);
    }

    void VQMMSpinResponse(SLOVQMMSpin_Response response)
    {
        // A slice of free spins (item type 2) adds to the machine's own.
        if (response.item != null && response.item.type == 2)
        {
            // The item value is cast to int; a value of 5 adds five free spins.
            freeCount += (int)response.item.value;
            txtFreeSpin.text = freeCount.ToString();
        }
        if (vqmmCallback != null)
        {
            vqmmCallback(response);
        }
    }

    public void CloseVQMMMini()
    {
        // Cleared before the auto spin below, because OnBtnSpinClicked refuses while a bonus id is
        // set.
        currentMiniGameId = null;
        vqmmMiniView.HideDialog();
        if (isAutoSpin)
        {
            OnBtnSpinClicked();
        }
    }

    #endregion

    #region Button clicked

    public void OnBtnSpinClicked()
    {
        // Also refused while a bonus game is open.
        if (isSpinning || roomData == null || ClientConfigs.User == null || !string.IsNullOrEmpty(currentMiniGameId))
        {
            return;
        }
        // With no line selected a popup is shown; the auto-spin flag is left as it is.
        if (lines.Count == 0)
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Quý khách phải chọn ít nhất 1 line.", null, null, null, null);
            return;
        }
        // Skipped while free spins remain. Example: a price of 100 on 20 lines with a balance of
        // 1,500 gives 2,000 > 1,500, so auto spin stops.
        if (freeCount == 0 && (long)oneLinePrice * lines.Count > GetAvailableMoney())
        {
            isAutoSpin = false;
            DialogManager.ShowNotification("Quý khách không đủ tiền để quay.");
            return;
        }
        isSpinning = true;
        // Returns the effects and re-lights the selected lines before the request goes out.
        ClearEffects();
        sloPlayApi.sendRequest(GetLineNumbers(), roomData.roomId, oneLinePrice);
    }

    public void OnBtnAutoSpinClicked()
    {
        // Turning it on spins at once; turning it off stops chaining after the current spin.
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
        UpdateBetTexts();
        // The pot is per bet level, so it is requested again for the new index.
        sloPotApi.sendRequest(GameId, subGameId);
    }

    public void OnBtnSelectLineClicked()
    {
        // The selection cannot change during a spin, which keeps the lines sent in step with those
        // shown.
        if (!isSpinning)
        {
            selectLineView.ShowDialog();
        }
    }

    public void OnBtnPayTableClicked()
    {
        objPayTable.SetActive(true);
    }

    public void OnBtnScatterTableClicked()
    {
        scatterTable.gameObject.SetActive(true);
    }

    public void OnBtnClosePayTableClicked()
    {
        // One close button hides both tables.
        scatterTable.gameObject.SetActive(false);
        objPayTable.SetActive(false);
    }

    /// <summary>
    /// Leaves the room (rom,8) and goes back to the lobby.
    /// </summary>
    public void OnBtnBackToLobbyClicked()
    {
        // Stopped first so a pending result does not chain another spin during the leave.
        isAutoSpin = false;
        // The leave request is sent only for a positive room id; otherwise the lobby loads at
        // once.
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
        // The lobby is loaded whether or not the reply carried a user.
        LoadAssetBundle.LoadScene("scene_lobby", "Lobby");
    }

    #endregion
}
