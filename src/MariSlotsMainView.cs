/*
 * Drives a slot-style mini game screen, from choosing a money type and credit price through
 * betting on eight slots, the spin animation and an optional double-up guess on the win. Awake
 * wires six API objects whose response handlers drive the screen. The calls must come in order:
 * enter or reconnect, then buy-in, then play, and double only after a win. All values are credits
 * worth creditPrice each. UpdateCredits turns the user's balance into totalCredits. isSpinning
 * blocks betting, playing and doubling while a request or animation is in progress. Spin results
 * come back from the server and the coroutines only animate toward them.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Views;
using Assets.Scripts.XocDia.Controllers.Api.XES;
using Assets.Scripts.XocDia.Controllers.Api.ROM;
using Assets.Scripts.XocDia.Network.XES;
using Assets.Scripts.XocDia.Controllers.Entity;

public class MariSlotsMainView : UIPage
{
    /// <summary>
    /// Single live instance; Awake destroys any later copy so only one screen handles the API
    /// responses.
    /// </summary>
    public static MariSlotsMainView Instance;
    public List<MariSlotsItemView> lstSlots;
    public UIPage panelSelectRoom;
    public UIPage panelBuyIn;
    public UIPage contentGame;
    public List<Text> lstCreditPriceText;
    public UserLobbyInfoView playerInfo;
    public TextMeshProUGUI txtWinMoney;
    public TextMeshProUGUI txtBetMoney;
    public TextMeshProUGUI txtBigSmall;
    /// <summary>
    /// Chip count labels for the eight bet slots, shown beside lstCurrentBet by index; must hold at
    /// least eight entries.
    /// </summary>
    public List<Text> lstBet;
    /// <summary>
    /// Payout labels: index 0 shows fixBar, 1 to 3 show bigMultiple, 4 to 6 show smallMultiple, and
    /// 7 shows fixApple.
    /// </summary>
    public List<Text> lstBetResult;
    public List<GameObject> lstLightBig;
    public List<GameObject> lstLightSmall;
    public GameObject objGoldPlayerInfo;
    public GameObject objSilverPlayerInfo;
    public Text txtSRMoney;
    public Text txtSRMoneyK;

    public GameObject objTotalCredit;
    public GameObject objTotalBet;
    public TextMeshProUGUI txtTotalCredit;
    public TextMeshProUGUI txtTotalBet;

    public Text txtWinUserMoney;
    public Text txtLoseUserMoney;
    public Text txtPotPosition;

    #region CACH TRA THUONG
    /// <summary>
    /// Result positions checked by SpinSlots and PlaySoundByResult; public, so serialized values
    /// may replace these initializers.
    /// </summary>
    public int[] LuckyIndex = new int[] { 6, 18 };
    public int[] BarIndex = new int[] { 6, 18 };
    public int[] AppleIndex = new int[0];
    public int[] BellIndex = new int[0];
    public int[] MangoIndex = new int[0];
    public int[] OrangeIndex = new int[0];
    public int[] SevenIndex = new int[0];
    public int[] StarIndex = new int[0];
    public int[] WatermelonIndex = new int[0];
    #endregion

    private XESReconnectApi xesReconnectApi;
    private XESEnterApi xesEnterApi;
    private XESBuyInApi xesBuyInApi;
    private XESPlayApi xesPlayApi;
    private XESDoubleApi xesDoubleApi;
    private RoomMiniGameOutApi roomMiniGameOutApi;

    /// <summary>
    /// Chips per slot for the bet being built, indexed by slot id 0 to 7 and capped at 99 each.
    /// </summary>
    private int[] lstCurrentBet = new int[8];
    /// <summary>
    /// Copy of the last bet that was sent; CallPlayAction replays it when Play is pressed with no
    /// new chips.
    /// </summary>
    private int[] lstOldBet = new int[8];
    /// <summary>
    /// Index into roomData.creditPrices of the chosen price; OnHuUpdate also uses it to pick
    /// entries from the pot arrays.
    /// </summary>
    private int currentBetIndex;
    /// <summary>
    /// 0 selects the money balance and any other value selects money_k, for display, local
    /// deductions and server balances alike.
    /// </summary>
    private int moneyType;

    private XES0_Response roomData;

    private long creditPrice;

    /// <summary>
    /// Logs every change, so each lock and unlock of the spin state appears in the console.
    /// </summary>
    private bool isSpinning
    {
        get
        {
            return isSpn;
        }
        set
        {
            isSpn = value;
            Debug.Log("Set isSpinning " + value);
        }
    }

    /// <summary>
    /// Balance expressed in credits; the setter also refreshes the on-screen total, so every
    /// assignment updates the UI.
    /// </summary>
    private long totalCredits
    {
        get
        {
            return tCredits;
        }
        set
        {
            tCredits = value;
            txtTotalCredit.text = StringClass.FormatFormMoney(tCredits);
        }
    }

    private long totalBetCredit
    {
        get
        {
            return tBetCredits;
        }
        set
        {
            tBetCredits = value;
            txtTotalBet.text = StringClass.FormatFormMoney(tBetCredits);
        }
    }
    /// <summary>
    /// Win of the last round; OnBtnPlusClicked lets the double-up stake rise to twice this value.
    /// </summary>
    private long winCredit;
    /// <summary>
    /// Stake for the next big or small guess, starting at the win and moved by the Sub and Plus
    /// buttons.
    /// </summary>
    private long betBigSmallCredit;
    private bool isSpn;
    /// <summary>
    /// True when the current play used freshly placed chips, which were already deducted locally as
    /// they were placed.
    /// </summary>
    private bool isNewBet;
    private long tCredits;
    private long tBetCredits;
    private bool canBigSmall;
    private bool isAutoPlay;
    public UILongPressButton btnPlay;

    /// <summary>
    /// Spin timing: 3 full laps plus the result offset, a start phase slowing from 0.3 s by 0.04 s
    /// per step, a 0.015 s loop step, and a 10-step stop phase that slows toward 0.35 s.
    /// </summary>
    private int loop = 3;
    private float timeStart = 0.3f;
    private float offsetStart = 0.04f;
    private float minOffset = 0.015f;
    private float timeStop = 0.35f;
    private int stepToStop = 10;
    private float lifeTime = 0.15f;
    private float fadeTime = 0.05f;

    /// <summary>
    /// Registers every response handler once, so each request's reply reaches this view. Also
    /// clears the bet and payout labels; lstBetResult must be at least as long as lstBet.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;

        xesReconnectApi = new XESReconnectApi();
        xesReconnectApi.attachViewBase(this);
        xesReconnectApi.handler += XESReconnectResponse;

        xesEnterApi = new XESEnterApi();
        xesEnterApi.attachViewBase(this);
        xesEnterApi.handler += XESEnterResponse;

        xesBuyInApi = new XESBuyInApi();
        xesBuyInApi.attachViewBase(this);
        xesBuyInApi.handler += XESBuyInResponse;

        xesPlayApi = new XESPlayApi();
        xesPlayApi.attachViewBase(this);
        xesPlayApi.handler += XESPlayResponse;
        // Only the play request gets an error handler, which unlocks isSpinning if the server
        // rejects the spin.
        xesPlayApi.handlerError = XESPlayErrorResponse;

        xesDoubleApi = new XESDoubleApi();
        xesDoubleApi.attachViewBase(this);
        xesDoubleApi.handler += XESDoubleResponse;

        roomMiniGameOutApi = new RoomMiniGameOutApi();
        roomMiniGameOutApi.attachViewBase(this);
        roomMiniGameOutApi.handler += RoomMiniGameOutResponse;

        txtBetMoney.text = "0";
        for (int i = 0; i < lstBet.Count; i++)
        {
            lstBet[i].text = "0";
            lstBetResult[i].text = "0";
        }
    }

    /// <summary>
    /// Buy-in succeeded: moves from the buy-in panel to the game, shows the chosen price,
    /// recomputes credits from the balance and clears any previous round.
    /// </summary>
    private void XESBuyInResponse(XES1_Response response)
    {
        if (panelBuyIn.gameObject.activeSelf)
        {
            panelBuyIn.ShowOtherPage(contentGame, () =>
            {
                DialogManager.ShowScreenCover(false);
            });
        }

        rectContent = contentGame.GetComponent<RectTransform>();

        txtBetMoney.text = StringClass.FormatFormMoney(response.creditPrice);
        UpdateCredits();

        MariSlotsPlaySound.CashIn();
        ClearRound();
    }

    /// <summary>
    /// Shows both balances. Then either resumes a room saved in ClientConfigs through a reconnect
    /// request, or opens room selection. The pot info is seeded right away with stored data or an
    /// empty entry, so its labels are never stale.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        txtSRMoney.text = StringClass.FormatFormMoney(ClientConfigs.User.money);
        txtSRMoneyK.text = StringClass.FormatFormMoney(ClientConfigs.User.money_k);
        roomData = null;
        // The game id must match exactly and the room id must be nonzero. XESReconnectResponse
        // clears both, so the next enable shows room selection.
        if (ClientConfigs.GameId == "XES" && ClientConfigs.RoomId != 0)
        {
            xesReconnectApi.sendRequest(ClientConfigs.RoomId);
        }
        else
        {
            panelSelectRoom.ShowPage();
        }

        if (ServerConfigs.IsShowWinUserMoney)
        {
            txtWinUserMoney.gameObject.SetActive(true);
            txtLoseUserMoney.gameObject.SetActive(true);
            txtPotPosition.gameObject.SetActive(true);
            objTotalCredit.SetActive(true);
            objTotalBet.SetActive(true);
        }
        else
        {
            txtWinUserMoney.gameObject.SetActive(false);
            txtLoseUserMoney.gameObject.SetActive(false);
            txtPotPosition.gameObject.SetActive(false);
            objTotalCredit.SetActive(false);
            objTotalBet.SetActive(false);
        }

        BroadcastManager<HuInfo>.BroadcastRegister(OnHuUpdate);
        if (ClientConfigs.PotData != null && ClientConfigs.PotData.GamePots != null && ClientConfigs.PotData.GamePots.ContainsKey("xes"))
        {
            OnHuUpdate(ClientConfigs.PotData.GamePots["xes"]);
        }
        else
        {
            // A placeholder with null loseMoney and position, so OnHuUpdate sets both labels to
            // "0".
            OnHuUpdate(new HuInfo() { gameId = "xes", money = new long[3] });
        }
    }
    /// <summary>
    /// Unregisters the pot listener added in OnEnable and hides the game content, so the next
    /// enable starts from the selection flow.
    /// </summary>
    private void OnDisable()
    {
        BroadcastManager<HuInfo>.BroadcastUnRegister(OnHuUpdate);

        rectContent = panelSelectRoom.GetComponent<RectTransform>();
        contentGame.gameObject.SetActive(false);
        TopManager.Instance.RemoveSlotMari();
    }

    /// <summary>
    /// Applies a pot broadcast only when its game id matches case-insensitively. It shows the
    /// loseMoney and position entries at currentBetIndex, falling back to "0" when an array is null
    /// or too short.
    /// </summary>
    private void OnHuUpdate(HuInfo response)
    {
        if (!string.IsNullOrEmpty(response.gameId) && response.gameId.ToLower() == "xes".ToLower())
        {
            if (response.loseMoney != null && response.loseMoney.Length > currentBetIndex)
            {
                txtLoseUserMoney.text = StringClass.FormatFormMoney(response.loseMoney[currentBetIndex]);
            }
            else
            {
                txtLoseUserMoney.text = "0";
            }
            if (response.position != null && response.position.Length > currentBetIndex)
            {
                txtPotPosition.text = StringClass.FormatFormMoney(response.position[currentBetIndex]);
            }
            else
            {
                txtPotPosition.text = "0";
            }
        }
    }

    /// <summary>
    /// Shows the gold info panel for money type 0 and the silver one otherwise; either object may
    /// be unassigned.
    /// </summary>
    private void UpdateMoneyType()
    {
        if (moneyType == 0)
        {
            if (objGoldPlayerInfo != null)
            {
                objGoldPlayerInfo.SetActive(true);
            }
            if (objSilverPlayerInfo != null)
            {
                objSilverPlayerInfo.SetActive(false);
            }
        }
        else
        {
            if (objGoldPlayerInfo != null)
            {
                objGoldPlayerInfo.SetActive(false);
            }
            if (objSilverPlayerInfo != null)
            {
                objSilverPlayerInfo.SetActive(true);
            }
        }
    }

    public void OnBtnRoomSelect(int moneyType)
    {
        this.moneyType = moneyType;
        UpdateMoneyType();
    }

    /// <summary>
    /// Sends the enter request for the selected money type; the screen cover stays until
    /// XESEnterResponse moves on to the buy-in panel.
    /// </summary>
    public void OnBtnAcceptRoomSelect()
    {
        DialogManager.ShowScreenCover(true);
        xesEnterApi.sendRequest(moneyType);
    }

    /// <summary>
    /// Restores a room already in progress. It clears the saved game and room ids and copies prices
    /// and payouts. It finds the credit price in use, recomputes credits and restores any pending
    /// double-up win before showing the game content.
    /// </summary>
    private void XESReconnectResponse(XES0_Response response)
    {
        ClientConfigs.GameId = string.Empty;
        ClientConfigs.RoomId = 0;
        roomData = response;
        moneyType = response.moneyType;

        UpdateMoneyType();

        for (int i = 0; i < lstCreditPriceText.Count; i++)
        {
            // Only as many price buttons as the server sent prices stay visible; the rest are
            // hidden through their parent objects.
            if (i < response.creditPrices.Count)
            {
                lstCreditPriceText[i].transform.parent.gameObject.SetActive(true);
                lstCreditPriceText[i].text = StringClass.FormatFormMoney(response.creditPrices[i]);
            }
            else
            {
                lstCreditPriceText[i].transform.parent.gameObject.SetActive(false);
            }
        }

        lstBetResult[0].text = response.fixBar.ToString();
        lstBetResult[7].text = response.fixApple.ToString();
        // Assumes bigMultiple and smallMultiple each hold at least three values.
        for (int i = 0; i < 3; i++)
        {
            lstBetResult[i + 1].text = response.bigMultiple[i].ToString();
            lstBetResult[i + 4].text = response.smallMultiple[i].ToString();
        }

        creditPrice = response.creditPrice;
        // No break, so if a price appears twice the last match wins. If none matches,
        // currentBetIndex keeps its previous value.
        for (int i = 0; i < response.creditPrices.Count; i++)
        {
            if (response.creditPrices[i] == creditPrice)
            {
                currentBetIndex = i;
            }
        }

        txtBetMoney.text = StringClass.FormatFormMoney(response.creditPrice);
        UpdateCredits();

        // A pending win restores both the win shown and the double-up stake, and whether doubling
        // is still allowed.
        if (response.roundInfo != null)
        {
            winCredit = response.roundInfo.win;
            betBigSmallCredit = response.roundInfo.win;
            canBigSmall = response.roundInfo.canDouble;
            txtWinMoney.text = StringClass.FormatFormMoney(response.roundInfo.win);
        }

        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);

        if (!contentGame.gameObject.activeSelf)
        {
            contentGame.ShowPage();
            rectContent = contentGame.GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// Room entered: keeps the room data, preselects the first credit price, fills price buttons
    /// and payout labels, and moves to the buy-in panel. Credits are not computed until the buy-in
    /// reply arrives.
    /// </summary>
    private void XESEnterResponse(XES0_Response response)
    {
        roomData = response;

        UpdateMoneyType();

        creditPrice = roomData.creditPrices[0];
        for (int i = 0; i < lstCreditPriceText.Count; i++)
        {
            if (i < response.creditPrices.Count)
            {
                lstCreditPriceText[i].transform.parent.gameObject.SetActive(true);
                lstCreditPriceText[i].text = StringClass.FormatFormMoney(response.creditPrices[i]);
            }
            else
            {
                lstCreditPriceText[i].transform.parent.gameObject.SetActive(false);
            }
        }

        lstBetResult[0].text = response.fixBar.ToString();
        lstBetResult[7].text = response.fixApple.ToString();
        for (int i = 0; i < 3; i++)
        {
            lstBetResult[i + 1].text = response.bigMultiple[i].ToString();
            lstBetResult[i + 4].text = response.smallMultiple[i].ToString();
        }

        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);

        if (panelSelectRoom.gameObject.activeSelf)
        {
            panelSelectRoom.ShowOtherPage(panelBuyIn, () =>
            {
                DialogManager.ShowScreenCover(false);
            });
        }

        rectContent = panelBuyIn.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Price button handler; index must be valid for roomData.creditPrices, which exists only after
    /// an enter or reconnect reply.
    /// </summary>
    public void OnBtnSelectCreditPriceClicked(int index)
    {
        currentBetIndex = index;
        creditPrice = roomData.creditPrices[index];
    }

    public void OnBtnAcceptCreditPriceClicked()
    {
        DialogManager.ShowScreenCover(true);
        xesBuyInApi.sendRequest(roomData.roomId, creditPrice);
    }

    /// <summary>
    /// Play accepted: stores the server's balance after the bet, then starts three parallel
    /// coroutines for the slot ring and the two light rows. Only SpinSlots releases the spin lock
    /// and ends the round.
    /// </summary>
    private void XESPlayResponse(XES2_Response response)
    {
        if (moneyType == 0)
        {
            ClientConfigs.User.money = response.moneyAfterBet;
        }
        else
        {
            ClientConfigs.User.money_k = response.moneyAfterBet;
        }
        UpdateCredits();

        for (int i = 0; i < lstSlots.Count; i++)
        {
            lstSlots[i].StopEffect();
        }
        StartCoroutine(SpinSlots(response));
        StartCoroutine(SpinLight(lstLightBig, response.bigMultip));
        StartCoroutine(SpinLight(lstLightSmall, response.smallMultip));

        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);
    }

    /// <summary>
    /// Spin rejected. A replayed bet was never deducted locally, so its total is zeroed; fresh
    /// chips stay on the board so they can still be cancelled. Code 3 offers a popup whose confirm
    /// button opens the cash-in page; code 4 shows a plain popup.
    /// </summary>
    private void XESPlayErrorResponse(ErrorMessage response)
    {
        isSpinning = false;
        if (!isNewBet)
        {
            totalBetCredit = 0;
        }
        if (response.code == 3)
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK_CANCEL, "Thông báo", response.message, () =>
            {
                CashInViewManager.Instance.ShowPageCashIn();
            }, null, "Nạp", "Nạp sau");
        }
        else if (response.code == 4)
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", response.message, null, null, null, null);
        }
    }

    /// <summary>
    /// Double-up accepted: applies the balance after the stake and animates the number draw.
    /// </summary>
    private void XESDoubleResponse(XES3_Response response)
    {
        if (moneyType == 0)
        {
            ClientConfigs.User.money = response.moneyAfterBet;
        }
        else
        {
            ClientConfigs.User.money_k = response.moneyAfterBet;
        }
        UpdateCredits();

        StartCoroutine(SpinBigSmall(response));
    }

    /// <summary>
    /// Flips random numbers 1 to 12 ten times at 0.1 s, then six more at 0.1 to 0.6 s, about 3.1 s
    /// in all, before showing the server's value. Then after 0.5 s it unlocks and applies the
    /// result.
    /// </summary>
    private IEnumerator SpinBigSmall(XES3_Response response)
    {
        for (int i = 0; i < 10; i++)
        {
            MariSlotsPlaySound.BigSmall();
            txtBigSmall.text = UnityEngine.Random.Range(1, 13).ToString();
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < 6; i++)
        {
            MariSlotsPlaySound.BigSmall();
            txtBigSmall.text = UnityEngine.Random.Range(1, 13).ToString();
            yield return new WaitForSeconds(0.1f + i * 0.1f);
        }

        MariSlotsPlaySound.BigSmall();
        txtBigSmall.text = response.value.ToString();

        yield return new WaitForSeconds(0.5f);
        isSpinning = false;

        // A zero win ends the round. Any other win becomes both the new stake and the new base for
        // Plus, and doubling stays open.
        if (response.win == 0)
        {
            txtWinMoney.text = "0";
            MariSlotsPlaySound.BigSmallLose();

            ClearRound();
        }
        else
        {
            txtWinMoney.text = StringClass.FormatFormMoney(response.win);
            betBigSmallCredit = response.win;
            winCredit = response.win;
            MariSlotsPlaySound.BigSmallWin();
            canBigSmall = true;
        }

        UpdateCredits(response.user);
    }

    /// <summary>
    /// Leaving the room: applies the returned user if there is one and broadcasts it, then resets
    /// the round and hides the page.
    /// </summary>
    private void RoomMiniGameOutResponse(User response)
    {
        if (response != null)
        {
            ClientConfigs.User.UpdateUser(response);
            Broadcast.UpdateUserInfo();
        }
        isSpinning = false;
        ClearRound();
        HidePage();
    }

    /// <summary>
    /// With no joined room there is nothing to tell the server, so the exit runs locally with a
    /// null user.
    /// </summary>
    public void OnBtnCloseClicked()
    {
        if (roomData != null && roomData.roomId > 0)
        {
            roomMiniGameOutApi.sendRequest(roomData.roomId);
        }
        else
        {
            RoomMiniGameOutResponse(null);
        }
    }

    /// <summary>
    /// Resets chips and labels for all eight slots and turns off every light and slot effect.
    /// lstOldBet is kept so the next empty Play can replay it.
    /// </summary>
    private void ClearRound()
    {
        Debug.LogError("Clear Round");
        for (int i = 0; i < lstCurrentBet.Length; i++)
        {
            lstCurrentBet[i] = 0;
            lstBet[i].text = "0";
        }

        foreach (var item in lstLightBig)
        {
            item.SetActive(false);
        }

        foreach (var item in lstLightSmall)
        {
            item.SetActive(false);
        }

        foreach (var item in lstSlots)
        {
            item.StopEffect();
        }
    }

    /// <summary>
    /// Adds one chip to slot betId (0 to 7). The chip is deducted at once from both totalCredits
    /// and the stored balance, by creditPrice. Chips left from the previous round are wiped first
    /// when nothing has been bet yet. The sound name counts down, so betId 0 plays "S7" and betId 7
    /// plays "S0".
    /// </summary>
    public void OnBtnBetSlotClicked(int betId)
    {
        if (totalBetCredit == 0)
        {
            for (int i = 0; i < lstCurrentBet.Length; i++)
            {
                lstCurrentBet[i] = 0;
                lstBet[i].text = "0";
            }
        }
        if (!isSpinning && totalCredits > 0 && lstCurrentBet[betId] < 99)
        {
            totalBetCredit++;
            UpdateUserMoney(-1);

            totalCredits--;

            MariSlotsPlaySound.Bet("S" + (7 - betId));
            lstCurrentBet[betId]++;
            if (lstCurrentBet[betId] > 99)
            {
                lstCurrentBet[betId] = 99;
            }
            lstBet[betId].text = lstCurrentBet[betId].ToString();
        }
    }

    /// <summary>
    /// Refunds every chip placed since the last play to credits and balance, then clears the board.
    /// </summary>
    public void OnBtnCancelBetClicked()
    {
        if (!isSpinning && totalBetCredit > 0)
        {
            totalCredits += totalBetCredit;
            UpdateUserMoney(totalBetCredit);

            long beforeCredits = totalBetCredit;
            totalBetCredit = 0;

            ReceiveCreditsAnim(beforeCredits, totalCredits);
        }
    }

    /// <summary>
    /// Clears the board, plays the coin sound and runs a 0.5 s tween on a local copy of the credit
    /// value.
    /// </summary>
    private void ReceiveCreditsAnim(long fromCredit, long toCredits)
    {
        ClearRound();
        MariSlotsPlaySound.ReceiveCoin();

        DOTween.To(() => fromCredit, x => fromCredit = x, toCredits, 0.5f).OnUpdate(() =>
        {

        });
    }

    /// <summary>
    /// Adds one chip to each slot, in order from slot 0, while credits last and the slot is under
    /// 99. For example, with 5 credits left only slots 0 to 4 get a chip.
    /// </summary>
    public void OnBtnBetAllClicked()
    {
        if (!isSpinning)
        {
            if (totalBetCredit == 0)
            {
                for (int i = 0; i < lstCurrentBet.Length; i++)
                {
                    lstCurrentBet[i] = 0;
                    lstBet[i].text = "0";
                }
            }

            bool isHadChip = false;

            for (int i = 0; i < lstCurrentBet.Length; i++)
            {
                if (totalCredits > 0 && lstCurrentBet[i] < 99)
                {
                    isHadChip = true;
                    lstCurrentBet[i]++;
                    totalBetCredit++;

                    UpdateUserMoney(-1);

                    totalCredits--;

                    lstBet[i].text = lstCurrentBet[i].ToString();
                }
            }

            if (isHadChip)
            {
                MariSlotsPlaySound.CashIn();
            }
        }
    }

    /// <summary>
    /// Moves the stored balance of the current money type by a credit count times creditPrice; for
    /// example, -1 at price 1000 subtracts 1000.
    /// </summary>
    private void UpdateUserMoney(long increase)
    {
        if (moneyType == 0)
        {
            ClientConfigs.User.money += increase * creditPrice;
        }
        else
        {
            ClientConfigs.User.money_k += increase * creditPrice;
        }
    }

    /// <summary>
    /// Lowers the double-up stake by one and returns that credit to totalCredits; the stake never
    /// drops below 1.
    /// </summary>
    public void OnBtnSubClicked()
    {
        if (!isSpinning && canBigSmall && betBigSmallCredit > 1)
        {
            MariSlotsPlaySound.StopWinSound();
            betBigSmallCredit--;
            totalCredits++;
            txtWinMoney.text = StringClass.FormatFormMoney(betBigSmallCredit);
        }
    }

    /// <summary>
    /// Raises the stake to twice the win, charging only the difference. For example, win 50 and
    /// stake 30 costs 70 credits and sets the stake to 100.
    /// </summary>
    public void OnBtnPlusClicked()
    {
        if (!isSpinning && canBigSmall && totalCredits >= winCredit * 2 - betBigSmallCredit)
        {
            MariSlotsPlaySound.StopWinSound();
            totalCredits -= winCredit * 2 - betBigSmallCredit;
            betBigSmallCredit = winCredit * 2;
            txtWinMoney.text = StringClass.FormatFormMoney(betBigSmallCredit);
        }
    }

    /// <summary>
    /// Guess big (sent as 1) with the current stake. The spin lock stays on until SpinBigSmall
    /// finishes, and doubling is closed until a new win reopens it.
    /// </summary>
    public void OnBtnBigClicked()
    {
        if (!isSpinning && canBigSmall)
        {
            isSpinning = true;
            canBigSmall = false;
            MariSlotsPlaySound.StopWinSound();
            xesDoubleApi.sendRequest(roomData.roomId, 1, betBigSmallCredit);
        }
    }

    public void OnBtnSmallClicked()
    {
        if (!isSpinning && canBigSmall)
        {
            isSpinning = true;
            canBigSmall = false;
            MariSlotsPlaySound.StopWinSound();
            xesDoubleApi.sendRequest(roomData.roomId, 0, betBigSmallCredit);
        }
    }

    /// <summary>
    /// Auto play stays on after this spin: SpinSlots calls CallPlayAction again after each round
    /// until the plain Play button turns it off.
    /// </summary>
    public void OnBtnAutoPlayClicked()
    {
        isAutoPlay = true;
        if (!isSpinning)
        {
            CallPlayAction();
        }
    }

    public void OnBtnPlayClicked()
    {
        isAutoPlay = false;
        if (!isSpinning)
        {
            CallPlayAction();
        }
    }

    /// <summary>
    /// Starts a spin. Fresh chips are saved as the bet to repeat. With no chips placed, the
    /// previous bet is restored and its sum set as totalBetCredit without a local deduction; the
    /// balance then comes from moneyAfterBet in the reply. An all-zero bet sends nothing.
    /// </summary>
    private void CallPlayAction()
    {
        txtWinMoney.text = "0";
        MariSlotsPlaySound.StopCommonSound();
        MariSlotsPlaySound.StopWinSound();
        txtBigSmall.text = "0";
        isNewBet = totalBetCredit > 0;
        if (totalBetCredit > 0)
        {
            lstOldBet = (int[])lstCurrentBet.Clone();
        }
        else
        {
            lstCurrentBet = (int[])lstOldBet.Clone();
            for (int i = 0; i < lstCurrentBet.Length; i++)
            {
                lstBet[i].text = lstCurrentBet[i].ToString();
            }
            totalBetCredit = lstCurrentBet.Sum();
        }
        if (CurrentBetIsValid())
        {
            isSpinning = true;
            canBigSmall = false;
            xesPlayApi.sendRequest(roomData.roomId, GetCurrentBet());
        }
        else
        {
            btnPlay.ResetButton();
        }
    }

    /// <summary>
    /// True when at least one slot has a chip.
    /// </summary>
    private bool CurrentBetIsValid()
    {
        for (int i = 0; i < lstCurrentBet.Length; i++)
        {
            if (lstCurrentBet[i] > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds the request payload, one entry per slot with chips, using the slot index as slotId.
    /// Empty slots are left out.
    /// </summary>
    private List<Slot> GetCurrentBet()
    {
        List<Slot> lst = new List<Slot>();
        for (int i = 0; i < lstCurrentBet.Length; i++)
        {
            if (lstCurrentBet[i] > 0)
            {
                lst.Add(new Slot()
                {
                    slotId = i,
                    credit = lstCurrentBet[i]
                });
            }
        }
        return lst;
    }

    /// <summary>
    /// Lights exactly one object, the one at index modulo the list size. For example, with 8 lights
    /// index 19 lights number 3.
    /// </summary>
    private void TurnOnLight(List<GameObject> lstLight, int index)
    {
        for (int i = 0; i < lstLight.Count; i++)
        {
            lstLight[i].SetActive(index % lstLight.Count == i);
        }
    }

    /// <summary>
    /// Steps the light through 24 + value positions, at 0.1 s for all but the last six and then
    /// slowing by 0.1 s per step. It ends at (24 + value) modulo the light count; when that count
    /// divides 24, this is value modulo the count.
    /// </summary>
    private IEnumerator SpinLight(List<GameObject> lstLight, int value)
    {
        int step = 24 + value;
        for (int i = 0; i < step - 5; i++)
        {
            TurnOnLight(lstLight, i);
            yield return new WaitForSeconds(0.1f);
        }

        int count = 0;
        for (int i = step - 5; i <= step; i++)
        {
            TurnOnLight(lstLight, i);
            yield return new WaitForSeconds(0.1f + count * 0.1f);
            count++;
        }
    }

    /// <summary>
    /// Moves the highlight around lstSlots until it stops on response.result. For example, with 24
    /// slots and result 5: totalStep = 77, and the start phase has (int)(0.285 / 0.04) = 7 steps.
    /// The loop phase runs 77 - 7 - 10 = 60 steps at 0.015 s, the stop phase 9 steps slowing by
    /// 0.0335 s, and one final step. That gives 77 increments, so the last slot is 77 % 24 = 5.
    /// result must be below the slot count, and at least 7 slots are needed because the start phase
    /// indexes directly.
    /// </summary>
    private IEnumerator SpinSlots(XES2_Response response)
    {
        DialogManager.ShowLoading(false, false);
        int totalStep = loop * lstSlots.Count + response.result;
        float timeOffsetStop = ((timeStop - minOffset) / stepToStop);

        MariSlotsPlaySound.Spin("SpinStart" + response.result % 8);

        int currentStep = 0;
        int startTotalStep = (int)((timeStart - minOffset) / offsetStart);

        for (int i = 0; i < startTotalStep; i++)
        {
            currentStep++;
            lstSlots[i].SelectItem(lifeTime, fadeTime, false);

            float waitTime = timeStart - i * offsetStart;
            waitTime = Mathf.Max(waitTime, minOffset);
            yield return new WaitForSeconds(waitTime);
        }

        MariSlotsPlaySound.Spin("SpinLoop");
        LogManager.LogError("SpinLoop here");


        // Sized so that exactly stepToStop increments remain after it, which puts the final step
        // on totalStep.
        for (int i = 0; i < totalStep - startTotalStep - stepToStop; i++)
        {
            currentStep++;
            lstSlots[currentStep % lstSlots.Count].SelectItem(lifeTime, fadeTime, false);

            yield return new WaitForSeconds(minOffset);
        }

        MariSlotsPlaySound.Spin("SpinStop");
        for (int i = 0; i < stepToStop - 1; i++)
        {
            currentStep++;
            lstSlots[currentStep % lstSlots.Count].SelectItem(lifeTime, fadeTime, false);
            yield return new WaitForSeconds(minOffset + i * timeOffsetStop);
        }
        yield return new WaitForSeconds(0.1f);
        currentStep++;

        lstSlots[currentStep % lstSlots.Count].SelectItem(lifeTime, fadeTime, true);
        MariSlotsPlaySound.Spin("SpinFinish");
        yield return new WaitForSeconds(0.5f);

        // A lucky result with canDouble set plays the extra lucky reveal before showing the win.
        // Without canDouble it plays the losing sound and clears the board.
        if (LuckyIndex.Contains(response.result))
        {
            PlaySoundByResult(response.result);
            yield return new WaitForSeconds(0.8f);
            if (response.canDouble)
            {
                yield return StartCoroutine(ShowLuckyResult(response));
            }
            else
            {
                MariSlotsPlaySound.LuckyLose();
                yield return new WaitForSeconds(0.5f);
                ClearRound();
            }
        }
        else if (response.canDouble)
        {
            txtWinMoney.text = StringClass.FormatFormMoney(response.win);
            winCredit = response.win;
            betBigSmallCredit = response.win;
            PlaySoundByResult(response.result);
            yield return new WaitForSeconds(0.8f);
            if (response.payHu > 0)
            {
                TopEffect.ShowPotEffect(response.payHu, "XÈNG");
            }
            MariSlotsPlaySound.WinTheme();
        }
        else
        {
            ClearRound();
        }

        // Takes the server's balances, then unlocks. totalBetCredit is zeroed, so the next chip
        // placed or Play pressed starts a new bet.
        UpdateCredits(response.user);

        if (response.canDouble)
        {
            canBigSmall = true;
        }
        totalBetCredit = 0;
        isSpinning = false;
        if (isAutoPlay)
        {
            CallPlayAction();
        }
    }

    /// <summary>
    /// For runType 1 to 4, lights each slot listed in luckys in turn, 2 s apiece with sounds. Other
    /// run types show no highlights. In every case it then sets the win and the double-up stake.
    /// Indices in luckys must be valid for lstSlots.
    /// </summary>
    private IEnumerator ShowLuckyResult(XES2_Response response)
    {
        switch (response.runType)
        {
            case 1:
                foreach (var luckyIndex in response.luckys)
                {
                    MariSlotsPlaySound.LuckyWait(1);
                    yield return new WaitForSeconds(1f);
                    MariSlotsPlaySound.LuckyBoom();
                    lstSlots[luckyIndex].SelectItem(lifeTime, fadeTime, true);
                    yield return new WaitForSeconds(1f);
                }
                break;
            case 2:
                foreach (var luckyIndex in response.luckys)
                {
                    MariSlotsPlaySound.LuckyWait(1);
                    yield return new WaitForSeconds(1f);
                    MariSlotsPlaySound.LuckyBoom();
                    lstSlots[luckyIndex].SelectItem(lifeTime, fadeTime, true);
                    yield return new WaitForSeconds(1f);
                }
                break;
            case 3:
                foreach (var luckyIndex in response.luckys)
                {
                    MariSlotsPlaySound.LuckyWait(1);
                    yield return new WaitForSeconds(1f);
                    MariSlotsPlaySound.LuckyBoom();
                    lstSlots[luckyIndex].SelectItem(lifeTime, fadeTime, true);
                    yield return new WaitForSeconds(1f);
                }
                break;
            case 4:
                foreach (var luckyIndex in response.luckys)
                {
                    MariSlotsPlaySound.LuckyWait(1);
                    yield return new WaitForSeconds(1f);
                    MariSlotsPlaySound.LuckyBoom();
                    lstSlots[luckyIndex].SelectItem(lifeTime, fadeTime, true);
                    yield return new WaitForSeconds(1f);
                }
                break;
            default:
                break;
        }

        txtWinMoney.text = StringClass.FormatFormMoney(response.win);
        winCredit = response.win;
        betBigSmallCredit = response.win;
        MariSlotsPlaySound.WinTheme();
    }

    /// <summary>
    /// Plays the sound of the first array containing result, checked from Apple to Watermelon. With
    /// the initializers shown, 6 and 18 match BarIndex before LuckyIndex and so play the Bar sound,
    /// and every other result plays nothing.
    /// </summary>
    private void PlaySoundByResult(int result)
    {
        if (AppleIndex.Contains(result))
        {
            MariSlotsPlaySound.Apple();
        }
        else if (BarIndex.Contains(result))
        {
            MariSlotsPlaySound.Bar();
        }
        else if (BellIndex.Contains(result))
        {
            MariSlotsPlaySound.Bell();
        }
        else if (LuckyIndex.Contains(result))
        {
            MariSlotsPlaySound.Lucky();
        }
        else if (MangoIndex.Contains(result))
        {
            MariSlotsPlaySound.Mango();
        }
        else if (OrangeIndex.Contains(result))
        {
            MariSlotsPlaySound.Orange();
        }
        else if (SevenIndex.Contains(result))
        {
            MariSlotsPlaySound.Seven();
        }
        else if (StarIndex.Contains(result))
        {
            MariSlotsPlaySound.Star();
        }
        else if (WatermelonIndex.Contains(result))
        {
            MariSlotsPlaySound.Watermelon();
        }
    }

    /// <summary>
    /// Optionally copies both balances from a server user, then sets totalCredits to the balance
    /// divided by creditPrice, dropping the remainder. For example, 1,050,000 at price 10,000 gives
    /// 105. creditPrice must be nonzero, since long division by zero throws.
    /// </summary>
    private void UpdateCredits(UserResult user = null)
    {
        if (user != null)
        {
            ClientConfigs.User.money = user.money;
            ClientConfigs.User.money_k = user.money_k;
        }
        if (moneyType == 0)
        {
            totalCredits = ClientConfigs.User.money / creditPrice;
        }
        else
        {
            totalCredits = ClientConfigs.User.money_k / creditPrice;
        }
    }

    /// <summary>
    /// Asks the server for the current room state again; it does nothing before a room has been
    /// entered.
    /// </summary>
    public void CallReconnect()
    {
        if (roomData != null)
        {
            xesReconnectApi.sendRequest(roomData.roomId);
        }
    }

    public void OnBtnTopPlayerClicked()
    {
        TopHonorView.Instance.ShowTopHonorByGameId("xes", string.Empty);
    }
}
