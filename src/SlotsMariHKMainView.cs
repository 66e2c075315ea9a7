/*
 * Runs a fruit-machine style slots table over server APIs: choosing a room and money type, buying
 * in at a credit price, placing credits on eight main slots and three color slots, spinning,
 * doubling wins with a big/small guess, and a timed tapping mini-game. Button handlers change
 * local bet arrays and credit counters, then send requests. Handlers wired in Awake receive the
 * replies and start coroutines that animate highlight rings before revealing the result. The
 * isSpinning flag, currentState and canBigSmall gate every input. When isAutoPlay is set, the end
 * of each spin or mini-game calls CallPlayAction again, so play keeps looping until the flag is
 * cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;
using System.Linq;
using Assets.Scripts.XocDia.Network.XHK;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Controllers.Api.XHK;
using Assets.Scripts.XocDia.Network.SLO;
using Assets.Scripts.XocDia.Controllers.Api.ROM;
using Assets.Scripts.XocDia.Controllers.Entity;

public class SlotsMariHKMainView : UIPage
{
    /// <summary>
    /// Single live instance; Awake destroys any later copy of this page.
    /// </summary>
    public static SlotsMariHKMainView Instance;
    public Text txtSRMoney;
    public Text txtSRMoneyK;
    public GameObject objGoldPlayerInfo;
    public GameObject objSilverPlayerInfo;
    public Slider potSlider;
    public Text txtPotProgress;

    /// <summary>
    /// Result values mapped to sounds in PlaySoundByResult. Empty arrays match nothing unless
    /// filled in the Inspector.
    /// </summary>
    public int[] UnLuckyIndex = new int[] { 16 };
    public int[] LuckyIndex = new int[] { 6, 18 };

    /// <summary>
    /// Shares 6 and 18 with LuckyIndex. PlaySoundByResult tests Bar before Lucky, so those results
    /// play the Bar sound.
    /// </summary>
    public int[] BarIndex = new int[] { 6, 18 };
    public int[] AppleIndex = new int[] { };
    public int[] BellIndex = new int[] { };
    public int[] MangoIndex = new int[] { };
    public int[] OrangeIndex = new int[] { };
    public int[] SevenIndex = new int[] { };
    public int[] StarIndex = new int[] { };
    public int[] WatermelonIndex = new int[] { };

    /// <summary>
    /// Highlight rings animated by SpinBet, SpinLuckyResult and SpinBetColor. Each spin ends on the
    /// item whose index equals the server result modulo the list size.
    /// </summary>
    public List<MariSlotsItemView> lstSlots;
    public List<MariSlotsItemView> lstSlotsLucky;
    public List<MariSlotsItemView> lstSlotsColor;
    public List<MariSlotsItemView> lstSlotsBigSmall;

    public UIPage panelSelectRoom;
    public UIPage panelBuyIn;
    public UIPage contentGame;
    public List<Text> lstCreditPriceText;

    public TextMeshProUGUI txtWinMoney;
    public TextMeshProUGUI txtBetMoney;
    public TextMeshProUGUI txtBigSmall;

    public List<Text> lstBet;
    public List<Text> lstBetColor;

    public GameObject objTotalCredit;
    public GameObject objTotalBet;
    public TextMeshProUGUI txtTotalCredit;
    public TextMeshProUGUI txtTotalBet;

    public Text txtWinUserMoney;
    public Text txtLoseUserMoney;
    public Text txtPotPosition;

    public GameObject objTappingTimer;
    public GameObject objTappingHelper;
    public UITimer tappingTimer;

    public UILongPressButton btnPlay;

    private XHKReconnectApi xesReconnectApi;
    private XHKEnterApi xesEnterApi;
    private XHKBuyInApi xesBuyInApi;
    private XHKPlayApi xesPlayApi;
    private XHKDoubleApi xesDoubleApi;
    private XHKMiniGameEnterApi xhkMiniGameEnterApi;
    private XHKMiniGamePlayApi xhkMiniGamePlayApi;
    private MiniGameTimeoutPush miniGameTimeoutPush;
    private RoomMiniGameOutApi roomMiniGameOutApi;

    /// <summary>
    /// Position of creditPrice within roomData.creditPrices. It also selects per-level entries from
    /// pot broadcasts.
    /// </summary>
    private int currentBetIndex = 0;
    /// <summary>
    /// 0 charges and pays in User.money; any other value uses User.money_k.
    /// </summary>
    private int moneyType = 0;
    private XHK0_Response roomData;
    /// <summary>
    /// Money value of one credit. UpdateCredits divides by it and UpdateUserMoney multiplies by it,
    /// so it must be set before either runs.
    /// </summary>
    private long creditPrice;

    private string miniGameId;

    /// <summary>
    /// Only Bet and SCBB are assigned here. SCBB blocks every betting and big/small button; only
    /// the tapping path works in it.
    /// </summary>
    public enum SlotHKState
    {
        Bet,
        Playing,
        SCBB
    }

    private SlotHKState currentState = SlotHKState.Bet;

    /// <summary>
    /// True only while a mini-game tap may be sent. It is cleared on each tap and set again after
    /// the reply, which allows one request at a time.
    /// </summary>
    private bool canBetSCBB = false;

    /// <summary>
    /// Credits per main slot (8) and per color slot (3), each capped at 99. The old copies keep the
    /// last sent bet so an empty Play repeats it.
    /// </summary>
    private int[] lstCurrentBet = new int[8];
    private int[] lstCurrentBetColor = new int[3];
    private int[] lstOldBet = new int[8];
    private int[] lstOldBetColor = new int[3];

    /// <summary>
    /// Set by auto-play, cleared by the Play button. It is read at the end of every spin and
    /// mini-game step.
    /// </summary>
    private bool isAutoPlay = false;
    /// <summary>
    /// Records whether the last play used freshly placed chips. XHKPlayErrorResponse uses it to
    /// decide whether to keep totalBetCredit.
    /// </summary>
    private bool isNewBet = false;
    private long wc = 0;
    private long tCredits;
    private long tBetCredits;
    /// <summary>
    /// Stake for the next big/small guess, in credits. It starts equal to the win and is moved by
    /// the plus and minus buttons.
    /// </summary>
    private long betBigSmallCredit;

    /// <summary>
    /// Win of the last spin or double. The plus button doubles the stake from this fixed base.
    /// </summary>
    private long winCredit
    {
        get
        {
            return wc;
        }
        set
        {
            wc = value;
            Debug.LogError("Set winCredit: " + wc);
        }
    }

    private bool isSpn = false;
    /// <summary>
    /// Input lock: every bet, double and play button does nothing while it is true.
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
    /// Enables big/small and the stake buttons. It is set after a spin the server marks canDouble,
    /// and cleared when a play or guess is sent.
    /// </summary>
    private bool canBigSmall = false;

    /// <summary>
    /// Full laps the ring makes before stopping. SpinBetColor and SpinLuckyResult use three times
    /// as many.
    /// </summary>
    private int loop = 3;

    /// <summary>
    /// Speed-up phase: waits start at timeStart and shrink by offsetStart per step. minOffset is
    /// the cruise delay and the floor. Here (0.3 - 0.015) / 0.04 = 7.125 truncates to 7 start
    /// steps.
    /// </summary>
    private float timeStart = 0.3f;
    private float offsetStart = 0.04f;
    private float minOffset = 0.015f;
    /// <summary>
    /// Slow-down phase: stepToStop steps whose delay grows by (0.35 - 0.015) / 10 = 0.0335 s each.
    /// </summary>
    private float timeStop = 0.35f;
    private int stepToStop = 10;
    private float lifeTime = 0.15f;
    private float fadeTime = 0.05f;

    /// <summary>
    /// Extra turns from one play response. They are replayed one by one through XHKPlayResponse
    /// before control returns to the player.
    /// </summary>
    private Queue<XHK2_Response> stackTurns = new Queue<XHK2_Response>();

    /// <summary>
    /// Credits still available to bet. The setter keeps the on-screen label in sync, so always
    /// assign through the property.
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
    /// Unity calls this before OnEnable. OnEnable depends on xesReconnectApi, so every API object
    /// and its handler must be built here first.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        xesReconnectApi = new XHKReconnectApi();
        xesReconnectApi.attachViewBase(this);
        xesReconnectApi.handler = XHKReconnectResponse;

        xesEnterApi = new XHKEnterApi();
        xesEnterApi.attachViewBase(this);
        xesEnterApi.handler = XHKEnterResponse;

        xesBuyInApi = new XHKBuyInApi();
        xesBuyInApi.attachViewBase(this);
        xesBuyInApi.handler = XHKBuyInResponse;

        xesPlayApi = new XHKPlayApi();
        xesPlayApi.attachViewBase(this);
        xesPlayApi.handler = XHKPlayResponse;
        xesPlayApi.handlerError = XHKPlayErrorResponse;

        xesDoubleApi = new XHKDoubleApi();
        xesDoubleApi.attachViewBase(this);
        xesDoubleApi.handler = XHKDoubleResponse;

        xhkMiniGameEnterApi = new XHKMiniGameEnterApi();
        xhkMiniGameEnterApi.attachViewBase(this);
        xhkMiniGameEnterApi.handler = XHKMiniGameEnterResponse;
        xhkMiniGameEnterApi.handlerError = XHKMiniGameEnterErrorResponse;

        xhkMiniGamePlayApi = new XHKMiniGamePlayApi();
        xhkMiniGamePlayApi.attachViewBase(this);
        xhkMiniGamePlayApi.handlerPlayResponse = XHKMiniGamePlayResponse;
        xhkMiniGamePlayApi.handlerMiniGameTimeoutResponse = XHKMiniGameTimeOutResponse;

        miniGameTimeoutPush = new MiniGameTimeoutPush();
        miniGameTimeoutPush.attachViewBase(this);
        miniGameTimeoutPush.handler = MiniGameTimeoutResponse;

        roomMiniGameOutApi = new RoomMiniGameOutApi();
        roomMiniGameOutApi.attachViewBase(this);
        roomMiniGameOutApi.handler = RoomMiniGameOutResponse;

        txtBetMoney.text = "0";
    }

    /// <summary>
    /// Shows the tapping prompt for a mini-game but does not start it. The first tap, sent through
    /// OnBtnTappingClicked while the helper is visible, asks the server to enter.
    /// </summary>
    private void OpenSCBB(string miniGameId)
    {
        this.miniGameId = miniGameId;
        tappingTimer.gameObject.SetActive(true);
        objTappingTimer.gameObject.SetActive(false);
        objTappingHelper.gameObject.SetActive(true);
        if (isAutoPlay)
        {
            OnBtnTappingClicked();
        }
    }

    /// <summary>
    /// Reply to one mini-game tap. The reply's running total becomes both the win and the big/small
    /// stake. The next tap is re-enabled after a one-second delay.
    /// </summary>
    private void XHKMiniGamePlayResponse(XHKMiniGamePlayResponse response)
    {
        MariSlotsHKPlaySound.Bet("S7");
        UpdateCredits(response.user);
        winCredit = response.totalCredit;
        betBigSmallCredit = response.totalCredit;
        txtWinMoney.text = StringClass.FormatFormMoney(winCredit);
        Debug.LogError("Set txtWinMoney: " + winCredit);
        StartCoroutine(DelayBetSCBB());
    }

    /// <summary>
    /// Error path of the tap API for a mini-game that has timed out. It returns to betting, and
    /// auto-play starts the next spin.
    /// </summary>
    private void XHKMiniGameTimeOutResponse(ErrorMessage message)
    {
        currentState = SlotHKState.Bet;
        canBetSCBB = false;
        tappingTimer.gameObject.SetActive(false);
        if (isAutoPlay)
        {
            CallPlayAction();
        }
    }

    /// <summary>
    /// Push form of the mini-game timeout, filtered to this game. It also clears isSpinning and
    /// enables big/small. SpinSlots leaves both untouched when result 12 opens the mini-game.
    /// </summary>
    private void MiniGameTimeoutResponse(MiniGameTimeout response)
    {
        if (response.gameId.ToLower() == "xhk")
        {
            currentState = SlotHKState.Bet;
            canBetSCBB = false;
            tappingTimer.gameObject.SetActive(false);
            isSpinning = false;
            canBigSmall = true;
            MariSlotsHKPlaySound.StopHuPho();
            if (isAutoPlay)
            {
                CallPlayAction();
            }
        }
    }

    /// <summary>
    /// One-second pause between taps. In auto-play it taps again, looping until a timeout handler
    /// leaves SCBB.
    /// </summary>
    private IEnumerator DelayBetSCBB()
    {
        yield return new WaitForSeconds(1);
        canBetSCBB = true;
        if (isAutoPlay)
        {
            OnBtnTappingClicked();
        }
    }

    /// <summary>
    /// Entry accepted: hides the prompt and starts the countdown with the server's time. CloseSCBB
    /// runs when it expires. From here slot buttons and the tap button send plays.
    /// </summary>
    private void XHKMiniGameEnterResponse(SLO2_Response response)
    {
        objTappingTimer.SetActive(true);
        objTappingHelper.SetActive(false);
        tappingTimer.SetTimer(response.time, CloseSCBB);
        currentState = SlotHKState.SCBB;
        canBetSCBB = true;
        if (isAutoPlay)
        {
            OnBtnTappingClicked();
        }
    }

    /// <summary>
    /// Local end of the mini-game countdown. It does not restart auto-play, unlike the timeout
    /// handlers.
    /// </summary>
    private void CloseSCBB()
    {
        tappingTimer.gameObject.SetActive(false);
        currentState = SlotHKState.Bet;
        canBetSCBB = false;
    }

    /// <summary>
    /// Entry refused: leaves SCBB so normal betting works again.
    /// </summary>
    private void XHKMiniGameEnterErrorResponse(ErrorMessage response)
    {
        currentState = SlotHKState.Bet;
        canBetSCBB = false;
    }

    /// <summary>
    /// Runs after buy-in. It switches from the buy-in panel to the game when that panel is showing.
    /// Credits are recomputed from the creditPrice chosen before the request, and any bets left
    /// from a previous round are cleared.
    /// </summary>
    private void XHKBuyInResponse(XHK1_Response response)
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

        MariSlotsHKPlaySound.CashIn();

        ClearRound();
    }

    /// <summary>
    /// Overload for pot-progress replies. The "#.0" format drops a leading zero, so 42.35 shows
    /// "42.4%" and 0.5 shows ".5%".
    /// </summary>
    private void OnHuUpdate(XHKPot_Response response)
    {
        potSlider.value = response.potPercent;
        txtPotProgress.text = response.potPercent.ToString("#.0") + "%";
    }

    /// <summary>
    /// Each enable either resumes a stored room through reconnect or shows room selection. It also
    /// shows or hides the win/lose and total panels per server config, and subscribes to pot
    /// broadcasts.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        txtSRMoney.text = StringClass.FormatFormMoney(ClientConfigs.User.money);
        txtSRMoneyK.text = StringClass.FormatFormMoney(ClientConfigs.User.money_k);

        roomData = null;
        // Both conditions come from a saved session. XHKReconnectResponse clears them, so a later
        // enable falls back to room selection.
        if (ClientConfigs.GameId.ToLower() == "xhk" && ClientConfigs.RoomId != 0)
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
        // If no "xhk" pot has been cached, an empty HuInfo with three zero amounts is used.
        if (ClientConfigs.PotData.GamePots.ContainsKey("xhk"))
        {
            OnHuUpdate(ClientConfigs.PotData.GamePots["xhk"]);
        }
        else
        {
            OnHuUpdate(new HuInfo()
            {
                gameId = "xhk",
                money = new long[3]
            });
        }
    }

    /// <summary>
    /// Undoes OnEnable's subscription and resets the shown panel to room selection, so the next
    /// open starts from there.
    /// </summary>
    private void OnDisable()
    {
        BroadcastManager<HuInfo>.BroadcastUnRegister(OnHuUpdate);
        rectContent = panelSelectRoom.GetComponent<RectTransform>();
        contentGame.gameObject.SetActive(false);
        TopManager.Instance.RemoveSlotMariHK();
    }

    /// <summary>
    /// Pot broadcast for this game. Loss and position values are picked by currentBetIndex. Arrays
    /// that are missing or too short show "0" rather than indexing past the end.
    /// </summary>
    private void OnHuUpdate(HuInfo response)
    {
        if (!string.IsNullOrEmpty(response.gameId) && response.gameId.ToLower() == "xhk".ToLower())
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
    /// Switches between the gold and silver player panels to match moneyType. Either panel may be
    /// unassigned.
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

    /// <summary>
    /// Only records the choice and updates the panels. Nothing is sent until OnBtnAcceptRoomSelect.
    /// </summary>
    public void OnBtnRoomSelect(int moneyType)
    {
        this.moneyType = moneyType;

        UpdateMoneyType();
    }

    public void OnBtnAcceptRoomSelect()
    {
        DialogManager.ShowScreenCover(true);
        xesEnterApi.sendRequest(moneyType);
    }

    /// <summary>
    /// Restores a room in progress. It fills the price buttons, finds the active price level,
    /// restores any unsettled win and its double option, and opens the game. Without a mini-game
    /// the player is sent to buy-in; with one, the tapping prompt opens.
    /// </summary>
    private void XHKReconnectResponse(XHK0_Response response)
    {
        // Clearing the saved session stops the next OnEnable from reconnecting again.
        ClientConfigs.GameId = string.Empty;
        ClientConfigs.RoomId = 0;
        roomData = response;

        moneyType = response.moneyType;

        UpdateMoneyType();

        // Labels beyond the number of offered prices hide their parent button. Extra prices beyond
        // the label count are not shown.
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

        creditPrice = response.creditPrice;
        // Matches the active price to its index. With duplicates the last match wins, and with no
        // match the previous index stays.
        for (int i = 0; i < response.creditPrices.Count; i++)
        {
            if (response.creditPrices[i] == creditPrice)
            {
                currentBetIndex = i;
            }
        }

        txtBetMoney.text = StringClass.FormatFormMoney(response.creditPrice);

        UpdateCredits();

        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);

        // A pending win from before the disconnect becomes both the displayed win and the
        // big/small stake again.
        if (response.roundInfo != null)
        {
            winCredit = response.roundInfo.win;
            betBigSmallCredit = response.roundInfo.win;
            canBigSmall = response.roundInfo.canDouble;
            txtWinMoney.text = StringClass.FormatFormMoney(response.roundInfo.win);
            Debug.LogError("Set txtWinMoney: " + response.roundInfo.win);
        }
        if (!contentGame.gameObject.activeSelf)
        {
            contentGame.ShowPage();
            rectContent = contentGame.GetComponent<RectTransform>();
        }
        // Only moves away from room selection if it is showing. rectContent is always pointed at
        // the panel the player ends on.
        if (response.miniGameInfo == null)
        {
            if (panelSelectRoom.gameObject.activeSelf)
            {
                panelSelectRoom.ShowOtherPage(panelBuyIn, () =>
                {
                    DialogManager.ShowScreenCover(false);
                });
            }
            rectContent = panelBuyIn.GetComponent<RectTransform>();
        }
        else
        {
            if (panelSelectRoom.gameObject.activeSelf)
            {
                panelSelectRoom.ShowOtherPage(contentGame, () =>
               {
                   DialogManager.ShowScreenCover(false);
               });
            }
            rectContent = contentGame.GetComponent<RectTransform>();
            OpenSCBB(response.miniGameInfo.id);
        }
    }

    /// <summary>
    /// Reply to entering a new room. The first offered price is preselected, and the price buttons
    /// are filled the same way as on reconnect. The player then goes to buy-in, or straight to the
    /// tapping prompt if a mini-game is pending.
    /// </summary>
    private void XHKEnterResponse(XHK0_Response response)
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

        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);

        if (response.miniGameInfo == null)
        {
            if (panelSelectRoom.gameObject.activeSelf)
            {
                panelSelectRoom.ShowOtherPage(panelBuyIn, () =>
                {
                    DialogManager.ShowScreenCover(false);
                });
            }
            rectContent = panelBuyIn.GetComponent<RectTransform>();
        }
        else
        {
            if (panelSelectRoom.gameObject.activeSelf)
            {
                panelSelectRoom.ShowOtherPage(contentGame, () =>
               {
                   DialogManager.ShowScreenCover(false);
               });
            }
            rectContent = contentGame.GetComponent<RectTransform>();
            OpenSCBB(response.miniGameInfo.id);
        }
    }

    /// <summary>
    /// Needs roomData from an enter or reconnect reply. The index must be inside creditPrices.
    /// </summary>
    public void OnBtnSelectCreditPriceClicked(int index)
    {
        currentBetIndex = index;
        creditPrice = roomData.creditPrices[index];
    }

    /// <summary>
    /// The reply is handled by XHKBuyInResponse.
    /// </summary>
    public void OnBtnAcceptCreditPriceClicked()
    {
        DialogManager.ShowScreenCover(true);

        xesBuyInApi.sendRequest(roomData.roomId, creditPrice);
    }

    private void XHKPlayResponse(XHK2_Response response)
    {
        AutoPlayResponse(response);
    }

    /// <summary>
    /// Applies the balance after the bet, recomputes credits, clears old highlights, then animates
    /// the result. Queued extra turns also come through here.
    /// </summary>
    private void AutoPlayResponse(XHK2_Response response)
    {
        if (response.user != null)
        {
            if (moneyType == 0)
            {
                ClientConfigs.User.money = response.moneyAfterBet;
            }
            else
            {
                ClientConfigs.User.money_k = response.moneyAfterBet;
            }
        }

        UpdateCredits();

        ClearEffect();

        StartCoroutine(SpinSlots(response));

        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);
    }

    /// <summary>
    /// Play refused: the spin lock is released. For a repeated bet the recomputed total is dropped.
    /// For fresh chips the total is kept, because those credits were already taken from the local
    /// balance.
    /// </summary>
    private void XHKPlayErrorResponse(ErrorMessage response)
    {
        isSpinning = false;
        if (!isNewBet)
        {
            totalBetCredit = 0;
        }
        // Code 3 offers a dialog whose confirm button opens the cash-in page. Code 4 shows a plain
        // notice, and other codes show nothing.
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
    /// Reply to a big/small guess. The balance after the stake is applied before the number
    /// animation starts.
    /// </summary>
    private void XHKDoubleResponse(XHK3_Response response)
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
    /// Shows ten quick random values from 1 to 12, then six more with delays of 0.1 to 0.6 s, then
    /// the server's value. The coroutine holds the lock until the outcome is known.
    /// </summary>
    private IEnumerator SpinBigSmall(XHK3_Response response)
    {
        for (int i = 0; i < 10; i++)
        {
            MariSlotsHKPlaySound.BigSmall();

            txtBigSmall.text = UnityEngine.Random.Range(1, 13).ToString();
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < 6; i++)
        {
            MariSlotsHKPlaySound.BigSmall();

            txtBigSmall.text = UnityEngine.Random.Range(1, 13).ToString();
            yield return new WaitForSeconds(0.1f + i * 0.1f);
        }

        MariSlotsHKPlaySound.BigSmall();
        txtBigSmall.text = response.value.ToString();
        yield return new WaitForSeconds(0.5f);

        isSpinning = false;

        // A loss wipes the round. A win becomes the new win and stake and allows another guess, so
        // doubles can chain.
        if (response.win == 0)
        {
            txtWinMoney.text = "0";
            Debug.LogError("Set txtWinMoney: 0");
            MariSlotsHKPlaySound.BigSmallLose();

            ClearRound();
        }
        else
        {
            Debug.LogError("Set txtWinMoney: " + response.win);
            txtWinMoney.text = StringClass.FormatFormMoney(response.win);
            betBigSmallCredit = response.win;
            winCredit = response.win;
            MariSlotsHKPlaySound.BigSmallWin();
            canBigSmall = true;
        }

        UpdateCredits(response.user);
    }

    /// <summary>
    /// Leaving the room: an optional updated user is applied and broadcast, the round is reset and
    /// the page hides.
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
    /// Asks the server to leave only when a room is known and no spin is running. Otherwise it does
    /// the local cleanup with no user update.
    /// </summary>
    public void OnBtnCloseClicked()
    {
        if (roomData != null && roomData.roomId > 0 && !isSpinning)
        {
            roomMiniGameOutApi.sendRequest(roomData.roomId);
        }
        else
        {
            RoomMiniGameOutResponse(null);
        }
    }

    /// <summary>
    /// Stops the highlight effects on all three rings.
    /// </summary>
    private void ClearEffect()
    {
        foreach (MariSlotsItemView item in lstSlots)
        {
            item.StopEffect();
        }
        foreach (MariSlotsItemView item in lstSlotsColor)
        {
            item.StopEffect();
        }
        foreach (MariSlotsItemView item in lstSlotsLucky)
        {
            item.StopEffect();
        }
    }

    /// <summary>
    /// Zeroes both bet arrays and their labels. lstBet needs at least 8 entries and lstBetColor at
    /// least 3. This does not refund credits; OnBtnCancelBetClicked does that first.
    /// </summary>
    private void ClearRound()
    {
        for (int i = 0; i < lstCurrentBet.Length; i++)
        {
            lstCurrentBet[i] = 0;
            lstBet[i].text = "0";
        }

        for (int i = 0; i < lstCurrentBetColor.Length; i++)
        {
            lstCurrentBetColor[i] = 0;
            lstBetColor[i].text = "0";
        }

        ClearEffect();

        txtWinMoney.text = "0";
        Debug.LogError("Set txtWinMoney: 0");
    }

    /// <summary>
    /// In SCBB with a tap allowed, any slot button acts as a mini-game tap. Otherwise it adds one
    /// credit to the slot, up to 99, taking it from totalCredits and the account balance right
    /// away.
    /// </summary>
    public void OnBtnBetSlotClicked(int betId)
    {
        if (!isSpinning)
        {
            if (currentState == SlotHKState.SCBB && canBetSCBB)
            {
                canBetSCBB = false;
                xhkMiniGamePlayApi.sendRequest("3", roomData.roomId, "{}");
            }
            else if (currentState != SlotHKState.SCBB)
            {
                if (totalCredits > 0 && lstCurrentBet[betId] < 99)
                {
                    totalBetCredit++;
                    UpdateUserMoney(-1);
                    totalCredits--;
                    // The sound follows the slot: betId 0 plays "S7" and betId 7 plays "S0".
                    MariSlotsHKPlaySound.Bet("S" + (7 - betId));
                    lstCurrentBet[betId]++;
                    if (lstCurrentBet[betId] > 99)
                    {
                        lstCurrentBet[betId] = 99;
                    }
                    lstBet[betId].text = lstCurrentBet[betId].ToString();
                }
            }
        }
    }

    /// <summary>
    /// The first click on an empty color needs 10 credits and places 10 at once. Later clicks add
    /// one, up to 99. For example, 0 goes to 10, then 11, then 12.
    /// </summary>
    public void OnBtnBetSlotColorClicked(int betId)
    {
        if (!isSpinning)
        {
            if (currentState == SlotHKState.SCBB)
            {
                return;
            }

            if (totalCredits > 0 && lstCurrentBetColor[betId] >= 10 && lstCurrentBetColor[betId] < 99)
            {
                totalBetCredit++;
                UpdateUserMoney(-1);
                totalCredits--;
                MariSlotsHKPlaySound.Bet("S" + (7 - betId));
                lstCurrentBetColor[betId]++;
                if (lstCurrentBetColor[betId] > 99)
                {
                    lstCurrentBetColor[betId] = 99;
                }
                lstBetColor[betId].text = lstCurrentBetColor[betId].ToString();
            }
            else if (totalCredits >= 10 && lstCurrentBetColor[betId] == 0)
            {
                totalBetCredit += 10;
                UpdateUserMoney(-10);
                totalCredits -= 10;
                MariSlotsHKPlaySound.Bet("S" + (7 - betId));
                lstCurrentBetColor[betId] += 10;
                lstBetColor[betId].text = lstCurrentBetColor[betId].ToString();
            }
        }
    }

    /// <summary>
    /// Returns every placed credit to totalCredits and the balance, then clears the board. With
    /// nothing placed it only clears.
    /// </summary>
    public void OnBtnCancelBetClicked()
    {
        if (!isSpinning)
        {
            if (currentState == SlotHKState.SCBB)
            {
                return;
            }

            if (totalBetCredit > 0)
            {
                totalCredits += totalBetCredit;
                UpdateUserMoney(totalBetCredit);
                var tbcAnim = totalBetCredit;
                totalBetCredit = 0;
                ReceiveCreditsAnim(tbcAnim, totalCredits);
            }
            else
            {
                ClearRound();
            }
        }
    }

    /// <summary>
    /// Clears the board and plays the coin sound for a refund.
    /// </summary>
    private void ReceiveCreditsAnim(long fromCredit, long toCredits)
    {
        ClearRound();

        MariSlotsHKPlaySound.ReceiveCoin();

        DOTween.To(() => fromCredit, x => fromCredit = x, toCredits, 0.5f).OnUpdate(() =>
        {
        });
    }

    /// <summary>
    /// Adds one credit to each main slot below 99 while credits last, then tops up the colors.
    /// </summary>
    public void OnBtnBetAllClicked()
    {
        if (!isSpinning)
        {
            if (currentState == SlotHKState.SCBB)
            {
                return;
            }

            bool playSound = false;

            for (int i = 0; i < lstCurrentBet.Length; i++)
            {
                if (totalCredits > 0 && lstCurrentBet[i] < 99)
                {
                    playSound = true;
                    lstCurrentBet[i]++;
                    totalBetCredit++;
                    UpdateUserMoney(-1);
                    totalCredits--;

                    lstBet[i].text = lstCurrentBet[i].ToString();
                }
            }

            // A color already holding credits gets one more. An empty color gets
            // roomData.mainPrice credits at once. Running short stops the color loop, so later
            // colors are skipped.
            for (int i = 0; i < lstCurrentBetColor.Length; i++)
            {
                if (lstCurrentBetColor[i] < 99)
                {
                    playSound = true;
                    if (lstCurrentBetColor[i] > 0)
                    {
                        if (totalCredits > 0)
                        {
                            lstCurrentBetColor[i]++;
                            totalBetCredit++;
                            UpdateUserMoney(-1);
                            totalCredits--;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (totalCredits >= roomData.mainPrice)
                        {
                            lstCurrentBetColor[i] = roomData.mainPrice;
                            totalBetCredit += roomData.mainPrice;
                            UpdateUserMoney(-roomData.mainPrice);
                            totalCredits -= roomData.mainPrice;
                        }
                        else
                        {
                            break;
                        }
                    }

                    lstBetColor[i].text = lstCurrentBetColor[i].ToString();
                }
            }

            if (playSound)
            {
                MariSlotsHKPlaySound.CashIn();
            }
        }

    }

    /// <summary>
    /// Changes the balance by credits times creditPrice. With creditPrice 1000, placing one credit
    /// subtracts 1000.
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
    /// Lowers the big/small stake by one and returns it to totalCredits. The stake never goes below
    /// 1.
    /// </summary>
    public void OnBtnSubClicked()
    {
        if (!isSpinning)
        {
            if (currentState == SlotHKState.SCBB)
            {
                return;
            }

            if (canBigSmall && betBigSmallCredit > 1)
            {
                MariSlotsHKPlaySound.StopWinSound();

                betBigSmallCredit--;
                totalCredits++;
                txtWinMoney.text = StringClass.FormatFormMoney(betBigSmallCredit);
                Debug.LogError("Set txtWinMoney: " + betBigSmallCredit);
            }
        }
    }

    /// <summary>
    /// Raises the stake to twice the win, charging the difference. With win 50 and stake 40, 60
    /// credits are taken and the stake becomes 100.
    /// </summary>
    public void OnBtnPlusClicked()
    {
        if (!isSpinning)
        {
            if (currentState == SlotHKState.SCBB)
            {
                return;
            }

            if (canBigSmall && totalCredits >= winCredit * 2 - betBigSmallCredit)
            {
                MariSlotsHKPlaySound.StopWinSound();

                totalCredits -= winCredit * 2 - betBigSmallCredit;
                betBigSmallCredit = winCredit * 2;
                txtWinMoney.text = StringClass.FormatFormMoney(betBigSmallCredit);
                Debug.LogError("Set txtWinMoney: " + betBigSmallCredit);
            }
        }
    }

    /// <summary>
    /// Sends a guess of 1 with the current stake. The lock and canBigSmall are set first, so a
    /// second click cannot send again.
    /// </summary>
    public void OnBtnBigClicked()
    {
        if (!isSpinning)
        {
            if (currentState == SlotHKState.SCBB)
            {
                return;
            }

            if (!isSpinning && canBigSmall)
            {
                isSpinning = true;
                canBigSmall = false;
                MariSlotsHKPlaySound.StopWinSound();
                xesDoubleApi.sendRequest(roomData.roomId, 1, betBigSmallCredit);
            }
        }
    }

    /// <summary>
    /// Same as the big button but sends 0.
    /// </summary>
    public void OnBtnSmallClicked()
    {
        if (!isSpinning)
        {
            if (currentState == SlotHKState.SCBB)
            {
                return;
            }

            if (!isSpinning && canBigSmall)
            {
                isSpinning = true;
                canBigSmall = false;

                MariSlotsHKPlaySound.StopWinSound();

                xesDoubleApi.sendRequest(roomData.roomId, 0, betBigSmallCredit);
            }
        }
    }

    /// <summary>
    /// Turns on looping play. If a spin is already running, the loop starts when it ends.
    /// </summary>
    public void OnBtnAutoPlayClicked()
    {
        if (currentState == SlotHKState.SCBB)
        {
            return;
        }

        isAutoPlay = true;
        if (!isSpinning)
        {
            CallPlayAction();
        }
    }

    /// <summary>
    /// Plays once and stops any auto-play loop after the current spin.
    /// </summary>
    public void OnBtnPlayClicked()
    {
        if (currentState == SlotHKState.SCBB)
        {
            return;
        }

        isAutoPlay = false;

        if (!isSpinning)
        {
            CallPlayAction();
        }
    }

    /// <summary>
    /// Starts a play. The win and big/small display are reset. Freshly placed bets are saved as the
    /// last bet. With nothing placed, the last bet is restored onto the board if the credits cover
    /// it. The request is sent only if some slot holds credits.
    /// </summary>
    private void CallPlayAction()
    {
        winCredit = 0;
        txtWinMoney.text = "0";
        Debug.LogError("Set txtWinMoney: 0");
        MariSlotsHKPlaySound.StopCommonSound();
        MariSlotsHKPlaySound.StopWinSound();
        txtBigSmall.text = "0";

        isNewBet = totalBetCredit > 0;
        if (totalBetCredit > 0)
        {
            // Cloned so later edits to the current arrays do not change the saved copy.
            lstOldBet = (int[])lstCurrentBet.Clone();
            lstOldBetColor = (int[])lstCurrentBetColor.Clone();
        }
        else
        {
            // Repeat path: the saved bets are re-placed without deducting totalCredits or the
            // balance locally. The play reply sets the balance from the server.
            totalBetCredit = lstOldBet.Sum();
            if (totalCredits < totalBetCredit)
            {
                totalBetCredit = 0;
                DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Bạn không đủ " + (moneyType == 0 ? "Ring" : "Xu") + " để cược", null, null, null, null);
                return;
            }

            lstCurrentBet = (int[])lstOldBet.Clone();
            for (int i = 0; i < lstCurrentBet.Length; i++)
            {
                lstBet[i].text = lstCurrentBet[i].ToString();
            }

            lstCurrentBetColor = (int[])lstOldBetColor.Clone();
            for (int i = 0; i < lstCurrentBetColor.Length; i++)
            {
                lstBetColor[i].text = lstCurrentBetColor[i].ToString();
            }

            totalBetCredit += lstCurrentBetColor.Sum();
        }

        if (CurrentBetIsValid() || CurrentBetColorIsValid())
        {
            isSpinning = true;
            canBigSmall = false;
            xesPlayApi.sendRequest(roomData.roomId, GetCurrentBet(), GetCurrentBetColor());
        }
        else
        {
            // Nothing to bet, so the long-press play button is reset instead of sending.
            btnPlay.ResetButton();
        }
    }

    /// <summary>
    /// True when any main slot holds credits.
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
    /// Builds the request list from non-empty slots only, each with its index as slotId.
    /// </summary>
    private List<Slot> GetCurrentBet()
    {
        List<Slot> lstRet = new List<Slot>();

        for (int i = 0; i < lstCurrentBet.Length; i++)
        {
            if (lstCurrentBet[i] > 0)
            {
                lstRet.Add(new Slot() { slotId = i, credit = lstCurrentBet[i] });
            }
        }

        return lstRet;
    }

    /// <summary>
    /// True when any color slot holds credits.
    /// </summary>
    private bool CurrentBetColorIsValid()
    {
        for (int i = 0; i < lstCurrentBetColor.Length; i++)
        {
            if (lstCurrentBetColor[i] > 0)
            {
                return true;
            }
        }
        return false;
    }

    private List<Slot> GetCurrentBetColor()
    {
        List<Slot> lstRet = new List<Slot>();

        for (int i = 0; i < lstCurrentBetColor.Length; i++)
        {
            if (lstCurrentBetColor[i] > 0)
            {
                lstRet.Add(new Slot() { slotId = i, credit = lstCurrentBetColor[i] });
            }
        }

        return lstRet;
    }

    /// <summary>
    /// Lights exactly one object, index modulo the list size. For example, index 27 on 24 lights
    /// gives 3.
    /// </summary>
    private void TurnOnLight(List<GameObject> lstLight, int index)
    {
        for (int i = 0; i < lstLight.Count; i++)
        {
            lstLight[i].SetActive(index % lstLight.Count == i);
        }
    }

    /// <summary>
    /// Runs 24 + value steps. Steps up to step - 6 take 0.1 s each. The last six slow from 0.1 to
    /// 0.6 s, ending on light (24 + value) modulo the count.
    /// </summary>
    private IEnumerator SpinLight(List<GameObject> lstLight, int value)
    {
        var step = 24 + value;

        for (int i = 0; i < step - 5; i++)
        {
            TurnOnLight(lstLight, i);

            yield return new WaitForSeconds(.1f);
        }

        var count = 0;
        for (int i = step - 5; i <= step; i++)
        {
            TurnOnLight(lstLight, i);
            yield return new WaitForSeconds(0.1f + count * 0.1f);

            count++;
        }
    }

    /// <summary>
    /// Main result sequence. The color ring runs alongside the main ring, and this waits for the
    /// main ring only. It then shows the win, plays the result sound, and handles turns, the lucky
    /// ring or the mini-game. After that it either replays a queued turn or releases the lock.
    /// </summary>
    private IEnumerator SpinSlots(XHK2_Response response)
    {
        // The bet has been sent, so the running total is reset. The credits themselves were
        // already deducted or set from the reply.
        totalBetCredit = 0;

        DialogManager.ShowLoading(false, false);

        StartCoroutine(SpinBetColor(response));
        yield return SpinBet(response);

        Debug.LogError("SpinFinish");

        winCredit = response.win;
        txtWinMoney.text = StringClass.FormatFormMoney(winCredit);
        Debug.LogError("Set txtWinMoney: " + winCredit);
        betBigSmallCredit = response.win;
        MariSlotsHKPlaySound.Spin("SpinFinish");
        yield return new WaitForSeconds(0.5f);
        PlaySoundByResult(response.result);
        yield return new WaitForSeconds(0.8f);

        // Extra turns take priority. Without them, result 0 runs the lucky ring, and result 12
        // opens the mini-game and ends here with the lock still held until a mini-game timeout
        // clears it.
        if (response.turns.Count > 0)
        {
            foreach (var item in response.turns)
            {
                stackTurns.Enqueue(item);
            }
        }
        else if (response.result == 0)
        {
            yield return StartCoroutine(SpinLuckyResult(response));
        }
        else if (response.result == 12)
        {
            MariSlotsHKPlaySound.HuPho();
            OpenSCBB(response.miniGameId);
            yield break;
        }

        if (response.payHu > 0)
        {
            TopEffect.ShowPotEffect(response.payHu, "XÈNG");
        }

        UpdateCredits(response.user);

        // A queued turn restarts the sequence through XHKPlayResponse, so the lock stays on until
        // the queue is empty.
        if (stackTurns.Count > 0)
        {
            var turn = stackTurns.Dequeue();
            XHKPlayResponse(turn);
        }
        else
        {
            if (response.win > 0)
            {
                MariSlotsHKPlaySound.WinTheme();
            }
            // Doubling is offered only after the last queued turn.
            if (response.canDouble)
            {
                canBigSmall = true;
            }
            isSpinning = false;
            if (isAutoPlay)
            {
                CallPlayAction();
            }
        }
    }

    /// <summary>
    /// Moves the highlight totalStep = loop × ring size + result times. Speed-up, cruise and
    /// slow-down steps, plus the final step, add up to exactly totalStep, so the last index is
    /// result modulo ring size. With 24 items and result 5: 77 steps = 7 + 60 + 9 + 1, ending on
    /// item 5.
    /// </summary>
    private IEnumerator SpinBet(XHK2_Response response)
    {
        int totalStep = loop * lstSlots.Count + response.result;
        float timeOffsetStop = (timeStop - minOffset) / stepToStop;

        MariSlotsHKPlaySound.Spin("SpinStart" + (response.result % 8));

        int currentStep = 0;

        // Speed-up waits are 0.30, 0.26, 0.22, 0.18, 0.14, 0.10 and 0.06 s. All stay above
        // minOffset, so the Max is not reached with these values.
        int startTotalStep = (int)((timeStart - minOffset) / offsetStart);

        for (int i = 0; i < startTotalStep; i++)
        {
            currentStep++;

            lstSlots[i].SelectItem(lifeTime, fadeTime);

            float waitTime = timeStart - i * offsetStart;

            waitTime = Mathf.Max(waitTime, minOffset);

            yield return new WaitForSeconds(waitTime);
        }

        MariSlotsHKPlaySound.Spin("SpinLoop");
        LogManager.LogError("SpinLoop here");

        for (int i = 0; i < totalStep - startTotalStep - stepToStop; i++)
        {
            currentStep++;
            lstSlots[currentStep % lstSlots.Count].SelectItem(lifeTime, fadeTime);
            yield return new WaitForSeconds(minOffset);
        }

        MariSlotsHKPlaySound.Spin("SpinStop");
        // The slow-down waits grow from 0.015 s by 0.0335 s per step, reaching about 0.283 s on
        // the ninth.
        for (int i = 0; i < stepToStop - 1; i++)
        {
            currentStep++;
            lstSlots[currentStep % lstSlots.Count].SelectItem(lifeTime, fadeTime);
            yield return new WaitForSeconds(minOffset + i * timeOffsetStop);
        }

        yield return new WaitForSeconds(0.1f);

        // The final step passes true to SelectItem for the landing item.
        currentStep++;
        lstSlots[currentStep % lstSlots.Count].SelectItem(lifeTime, fadeTime, true);
    }

    /// <summary>
    /// Same stepping as SpinBet on the color ring, ending on colorResult modulo ring size. It makes
    /// three times as many laps and plays no sounds.
    /// </summary>
    private IEnumerator SpinBetColor(XHK2_Response response)
    {
        int totalStep = 3 * loop * lstSlotsColor.Count + response.colorResult;
        float timeOffsetStop = (timeStop - minOffset) / stepToStop;

        int currentStep = 0;

        int startTotalStep = (int)((timeStart - minOffset) / offsetStart);

        for (int i = 0; i < startTotalStep; i++)
        {
            currentStep++;

            lstSlotsColor[currentStep % lstSlotsColor.Count].SelectItem(lifeTime, fadeTime);

            float waitTime = timeStart - i * offsetStart;

            waitTime = Mathf.Max(waitTime, minOffset);

            yield return new WaitForSeconds(waitTime);
        }

        for (int i = 0; i < totalStep - startTotalStep - stepToStop; i++)
        {
            currentStep++;
            lstSlotsColor[currentStep % lstSlotsColor.Count].SelectItem(lifeTime, fadeTime);
            yield return new WaitForSeconds(minOffset);
        }

        for (int i = 0; i < stepToStop - 1; i++)
        {
            currentStep++;
            lstSlotsColor[currentStep % lstSlotsColor.Count].SelectItem(lifeTime, fadeTime);
            yield return new WaitForSeconds(minOffset + i * timeOffsetStop);
        }

        yield return new WaitForSeconds(0.1f);

        currentStep++;
        lstSlotsColor[currentStep % lstSlotsColor.Count].SelectItem(lifeTime, fadeTime, true);
    }

    /// <summary>
    /// Same stepping on the lucky ring, ending on dainhan modulo ring size. SpinSlots runs it only
    /// for result 0.
    /// </summary>
    private IEnumerator SpinLuckyResult(XHK2_Response response)
    {
        int totalStep = 3 * loop * lstSlotsLucky.Count + response.dainhan;
        float timeOffsetStop = (timeStop - minOffset) / stepToStop;

        int currentStep = 0;

        int startTotalStep = (int)((timeStart - minOffset) / offsetStart);

        for (int i = 0; i < startTotalStep; i++)
        {
            currentStep++;

            lstSlotsLucky[currentStep % lstSlotsLucky.Count].SelectItem(lifeTime, fadeTime);

            float waitTime = timeStart - i * offsetStart;

            waitTime = Mathf.Max(waitTime, minOffset);

            yield return new WaitForSeconds(waitTime);
        }

        for (int i = 0; i < totalStep - startTotalStep - stepToStop; i++)
        {
            currentStep++;
            lstSlotsLucky[currentStep % lstSlotsLucky.Count].SelectItem(lifeTime, fadeTime);
            yield return new WaitForSeconds(minOffset);
        }

        for (int i = 0; i < stepToStop - 1; i++)
        {
            currentStep++;
            lstSlotsLucky[currentStep % lstSlotsLucky.Count].SelectItem(lifeTime, fadeTime);
            yield return new WaitForSeconds(minOffset + i * timeOffsetStop);
        }

        yield return new WaitForSeconds(0.1f);

        currentStep++;
        lstSlotsLucky[currentStep % lstSlotsLucky.Count].SelectItem(lifeTime, fadeTime, true);
    }

    /// <summary>
    /// Checks the arrays in a fixed order, and only the first match plays. A result in no array is
    /// silent.
    /// </summary>
    private void PlaySoundByResult(int result)
    {
        if (AppleIndex.Contains(result))
        {
            MariSlotsHKPlaySound.Apple();
        }
        else if (BarIndex.Contains(result))
        {
            MariSlotsHKPlaySound.Bar();
        }
        else if (BellIndex.Contains(result))
        {
            MariSlotsHKPlaySound.Bell();
        }
        else if (LuckyIndex.Contains(result))
        {
            MariSlotsHKPlaySound.Lucky();
        }
        else if (UnLuckyIndex.Contains(result))
        {
            MariSlotsHKPlaySound.LuckyLose();
        }
        else if (MangoIndex.Contains(result))
        {
            MariSlotsHKPlaySound.Mango();
        }
        else if (OrangeIndex.Contains(result))
        {
            MariSlotsHKPlaySound.Orange();
        }
        else if (SevenIndex.Contains(result))
        {
            MariSlotsHKPlaySound.Seven();
        }
        else if (StarIndex.Contains(result))
        {
            MariSlotsHKPlaySound.Star();
        }
        else if (WatermelonIndex.Contains(result))
        {
            MariSlotsHKPlaySound.Watermelon();
        }
    }

    /// <summary>
    /// While the prompt is visible, a tap asks to enter the mini-game. After entry, each tap sends
    /// one play and is allowed again only after the reply and the one-second delay.
    /// </summary>
    public void OnBtnTappingClicked()
    {
        if (objTappingHelper.activeSelf)
        {
            xhkMiniGameEnterApi.sendRequest(miniGameId, roomData.roomId);
        }
        else
        {
            if (currentState == SlotHKState.SCBB && canBetSCBB)
            {
                canBetSCBB = false;

                xhkMiniGamePlayApi.sendRequest("3", roomData.roomId, "{}");
            }
        }
    }

    /// <summary>
    /// Optionally copies both balances from a server user. It then converts the active balance to
    /// whole credits by integer division: 25500 at creditPrice 1000 gives 25. A zero creditPrice
    /// would make the long division throw.
    /// </summary>
    private void UpdateCredits(UserResult user = null)
    {
        if (user != null)
        {
            Debug.LogError("Set user money: " + user.money);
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
    /// Re-syncs the current room through the reconnect flow. It does nothing before a room is
    /// known.
    /// </summary>
    public void CallReconnect()
    {
        if (roomData != null)
        {
            xesReconnectApi.sendRequest(roomData.roomId);
        }
    }

    /// <summary>
    /// Opens the leaderboard filtered to this game.
    /// </summary>
    public void OnBtnTopPlayerClicked()
    {
        TopHonorView.Instance.ShowTopHonorByGameId("xhk", string.Empty);
    }
}
