/*
 * Runs a poker mini-game popup as a server-driven cycle. The states run DEAL, HOLD, then either
 * DOUBLE with repeated BIG_OR_SMALL guesses or PAY, and PAY returns to DEAL. Button handlers send
 * requests through the API objects built in Awake, and each response handler copies the returned
 * balances into ClientConfigs.User, broadcasts them and redraws the cards. Each handler finishes
 * by calling SetState, which decides which buttons are usable. The handlers share State, the
 * held-card indices, the current bet index and an isWaitingTime lock that blocks repeated clicks.
 * Entry comes first: enabling the popup shows room selection, the player picks a money type, and
 * the enter response loads bets and starts DEAL.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Api.HUX;
using Assets.Scripts.XocDia.Controllers.Api.PKJ;
using Assets.Scripts.XocDia.Controllers.Api.ROM;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.PKJ;
using AssemblyCSharp;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class SuperPokerMainView : UIPopUp
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static SuperPokerMainView Instance;

    public UIPopUp panelSelectRoom;
    public UserLobbyInfoView playerInfo;
    public TMPro.TextMeshProUGUI txtWinMoney;
    public TMPro.TextMeshProUGUI txtBetMoney;
    public Text txtAllMoney;
    public Text txtWinUserMoney;
    public TMPro.TextMeshProUGUI txtPot;
    public List<SuperPokerCardView> lstCards;
    public List<Text> lstBetResult;
    public List<GameObject> lstLight;
    public List<GameObject> lstResultImage;
    public CanvasGroup groupResult;

    public Button btnBig;
    public Button btnSmall;
    public Button btnCollect;
    public Button btnMin;
    public Button btnMax;
    public Button btnDeal;
    public Button btnDouble;
    public GameObject objGoldEffect;

    /// <summary>
    /// Each API object is bound to this view and to one response handler in Awake.
    /// </summary>
    PKJReconnectApi pkjReconnectApi;
    PKJEnterApi pkjEnterApi;
    PKJDealApi pkjDealApi;
    PKJBigOrSmallApi pkjBigOrSmallApi;
    PKJDoubleApi pkjDoubleApi;
    PKJHoldApi pkjHoldApi;
    PKJCollectApi pkjCollectApi;
    PKJStepPushApi pkjStepPushApi;
    HuPushApi huPushApi;
    HuApi huApi;
    RoomMiniGameOutApi roomMiniGameOutApi;


    /// <summary>
    /// Taken from the enter response and sent with every later request, including close and
    /// reconnect.
    /// </summary>
    int currentRoomId;
    /// <summary>
    /// 0 selects User.money for the credit display and allows the gold effect; any other value
    /// shows User.money_k.
    /// </summary>
    int moneyType;

    /// <summary>
    /// Holds the last value passed to SetState; the button handlers and CardHoldCallback check it
    /// before acting.
    /// </summary>
    PKJGameState State;

    /// <summary>
    /// Indices of the cards the player keeps; the deal response can seed it, taps toggle it in
    /// HOLD, and it is sent sorted with the hold request.
    /// </summary>
    List<int> lstCardHold = new List<int>();
    /// <summary>
    /// Replaced by each enter response; lstWinRates is read index for index alongside lstBetResult.
    /// </summary>
    public List<long> lstBet;
    public List<float> lstWinRates;
    /// <summary>
    /// Not reset on entering a room, so the previous selection carries over to the new bet list.
    /// </summary>
    int currentBetIndex;
    bool isWaitingTime = false;

    /// <summary>
    /// The reconnect and enter requests share PKJEnterResponse, so a reconnect rebuilds the same
    /// room state as a fresh entry.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        pkjReconnectApi = new PKJReconnectApi();
        pkjReconnectApi.attachViewBase(this);
        pkjReconnectApi.handler = new OnResponse<PKJ0_Response>(PKJEnterResponse);

        pkjEnterApi = new PKJEnterApi();
        pkjEnterApi.attachViewBase(this);
        pkjEnterApi.handler = new OnResponse<PKJ0_Response>(PKJEnterResponse);

        pkjDealApi = new PKJDealApi();
        pkjDealApi.attachViewBase(this);
        pkjDealApi.handler = new OnResponse<PKJ1_Response>(this.PKJDealResponse);

        pkjBigOrSmallApi = new PKJBigOrSmallApi();
        pkjBigOrSmallApi.attachViewBase(this);
        pkjBigOrSmallApi.handler = new OnResponse<PKJ7_Response>(PKJBigOrSmallResponse);

        pkjDoubleApi = new PKJDoubleApi();
        pkjDoubleApi.attachViewBase(this);
        pkjDoubleApi.handler = new OnResponse<PKJ6_Response>(PKJDoubleResponse);

        pkjHoldApi = new PKJHoldApi();
        pkjHoldApi.attachViewBase(this);
        pkjHoldApi.handler = new OnResponse<PKJ8_Response>(PKJHoldResponse);

        pkjCollectApi = new PKJCollectApi();
        pkjCollectApi.attachViewBase(this);
        pkjCollectApi.handler = new OnResponse<PKJ9_Response>(PKJCollectResponse);

        huPushApi = new HuPushApi();
        huPushApi.attachViewBase(this);
        huPushApi.handler = new OnResponse<HuInfo>(this.OnHuUpdate);

        huApi = new HuApi();
        huApi.attachViewBase(this);
        huApi.handler = new OnResponse<HuInfo>(this.OnHuUpdate);

        roomMiniGameOutApi = new RoomMiniGameOutApi();
        roomMiniGameOutApi.attachViewBase(this);
        roomMiniGameOutApi.handler = new OnResponse<User>(this.RoomMiniGameOutResponse);

        pkjStepPushApi = new PKJStepPushApi();
        pkjStepPushApi.attachViewBase(this);
        pkjStepPushApi.handler = new OnResponse<PKJ2_Push>(this.PKJStepPush);

        // Shown until an enter response replaces it with the selected bet.
        txtBetMoney.text = "100";
    }

    private void PKJStepPush(PKJ2_Push response)
    {
        txtWinUserMoney.text = response.winUserMoney + string.Empty;
    }

    /// <summary>
    /// Every button is disabled first, so a state enables only what its case lists; PAY leaves all
    /// seven disabled. The deal and double button groups are swapped only in DEAL and DOUBLE, so
    /// HOLD and BIG_OR_SMALL keep whichever group was last shown.
    /// </summary>
    private void SetState(PKJGameState state)
    {
        State = state;
        btnBig.interactable = false;
        btnSmall.interactable = false;
        btnCollect.interactable = false;
        btnMin.interactable = false;
        btnMax.interactable = false;
        btnDeal.interactable = false;
        btnDouble.interactable = false;

        switch (state)
        {
            case PKJGameState.DEAL:
                btnDeal.transform.parent.gameObject.SetActive(true);
                btnDouble.transform.parent.gameObject.SetActive(false);
                btnDeal.interactable = true;
                btnMin.interactable = true;
                btnMax.interactable = true;
                break;
            case PKJGameState.HOLD:
                btnDeal.interactable = true;
                break;
            case PKJGameState.DOUBLE:
                btnDeal.transform.parent.gameObject.SetActive(false);
                btnDouble.transform.parent.gameObject.SetActive(true);
                btnCollect.interactable = true;
                btnDouble.interactable = true;
                break;
            case PKJGameState.BIG_OR_SMALL:
                btnBig.interactable = true;
                btnSmall.interactable = true;
                btnCollect.interactable = true;
                break;
            case PKJGameState.PAY:
                break;
        }
    }

    /// <summary>
    /// The push and request APIs both route here; only updates whose game id matches "spn"
    /// case-insensitively change the pot, using the first money entry.
    /// </summary>
    private void OnHuUpdate(HuInfo response)
    {
        if (!string.IsNullOrEmpty(response.gameId) && response.gameId.ToLower() == "spn".ToLower())
        {
            txtPot.text = StringClass.FormatFormMoney(response.money[0]);
        }
    }

    void UpdateCredit()
    {
        if (moneyType == 0)
        {
            txtAllMoney.text = StringClass.FormatFormMoney(ClientConfigs.User.money);
        }
        else
        {
            txtAllMoney.text = StringClass.FormatFormMoney(ClientConfigs.User.money_k);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        panelSelectRoom.ShowDialog();
    }

    /// <summary>
    /// Records the money type and refreshes the credit display; nothing is sent until
    /// OnBtnAcceptRoomSelect.
    /// </summary>
    public void OnBtnRoomSelect(int moneyType)
    {
        this.moneyType = moneyType;
        UpdateCredit();
    }

    public void OnBtnAcceptRoomSelect()
    {
        pkjEnterApi.sendRequest(moneyType);
    }

    private void PKJEnterResponse(PKJ0_Response response)
    {
        currentRoomId = response.roomId;
        lstBet = new List<long>(response.betValues);
        lstWinRates = new List<float>(response.winRates);
        UpdateBetRewards(lstBet[currentBetIndex]);
        txtBetMoney.text = StringClass.FormatFormMoney(lstBet[currentBetIndex]);
        panelSelectRoom.HideDialog();
        UpdateCredit();
        SetState(PKJGameState.DEAL);
    }

    /// <summary>
    /// Example: a bet of 100 with a rate of 2.5 shows 250; the product is cast to int, so fractions
    /// are truncated. lstWinRates needs at least as many entries as lstBetResult.
    /// </summary>
    void UpdateBetRewards(long bet)
    {
        for (int i = 0; i < lstBetResult.Count; i++)
        {
            lstBetResult[i].text = StringClass.FormatFormMoney((int)(bet * lstWinRates[i]));
        }
    }

    /// <summary>
    /// When resultType is above zero, the server's cardsWin become the pre-held cards. A light is
    /// shown only when resultType lies between 2 and lstLight.Count - 1, at index resultType - 1;
    /// for example, 3 lights lstLight[2]. State becomes HOLD before the reveal, so taps on cards
    /// that are already shown toggle holds at once.
    /// </summary>
    private void PKJDealResponse(PKJ1_Response response)
    {
        Debug.LogError("Set State Hold");
        ClientConfigs.User.money = response.money;
        ClientConfigs.User.money_k = response.moneyK;
        Broadcast.UpdateUserMoney(response.money);
        Broadcast.UpdateUserMoney(response.moneyK, MoneyType.MONEY_K);
        UpdateCredit();
        lstCardHold.Clear();

        if (response.resultType > 0)
        {
            SetHoldCard(response.cardsWin);
        }
        if (response.resultType > 1 && response.resultType < lstLight.Count)
        {
            lstLight[response.resultType - 1].SetActive(true);
        }
        SetState(PKJGameState.HOLD);
        StartCoroutine(ShowDealCards(response.cards, response.totalUserWin));
    }

    /// <summary>
    /// Reveals one card every 0.1 s and attaches CardHoldCallback to each; cards needs at least
    /// lstCards.Count entries, and the win amount is shown only after the last card.
    /// </summary>
    IEnumerator ShowDealCards(List<string> cards, long winMoney)
    {
        for (int i = 0; i < lstCards.Count; ++i)
        {
            Card card = new Card(cards[i]);

            lstCards[i].ShowCard(i, card, CardHoldCallback);

            yield return new WaitForSeconds(0.1f);
        }
        txtWinMoney.text = StringClass.FormatFormMoney(winMoney);
    }

    /// <summary>
    /// Ignored outside HOLD; a tap adds the index if absent and removes it if present, so two taps
    /// undo each other.
    /// </summary>
    void CardHoldCallback(int index)
    {
        if (State == PKJGameState.HOLD)
        {
            if (lstCardHold.Contains(index))
            {
                lstCardHold.Remove(index);
                lstCards[index].ShowCardHold(false);
            }
            else
            {
                lstCardHold.Add(index);
                lstCards[index].ShowCardHold(true);
            }
        }
    }

    /// <summary>
    /// Win highlights and lights are cleared before the new ones are set. In a money type 0 room, a
    /// resultType of 6 or more also plays the gold effect. Unlike the deal response, a resultType
    /// of 1 lights lstLight[0] here. canDouble decides between offering DOUBLE and paying out at
    /// once.
    /// </summary>
    private void PKJHoldResponse(PKJ8_Response response)
    {
        ClientConfigs.User.money = response.money;
        ClientConfigs.User.money_k = response.moneyK;
        Broadcast.UpdateUserMoney(response.money);
        Broadcast.UpdateUserMoney(response.moneyK, MoneyType.MONEY_K);
        UpdateCredit();
        RemoveWinCard();

        if (response.resultType > 0)
        {
            SetWinCard(response.cardsWin);
        }

        if (moneyType == 0 && response.resultType >= 6)
        {
            StartCoroutine(this.ShowGoldEffect());
        }

        for (int i = 0; i < lstLight.Count; i++)
        {
            lstLight[i].SetActive(false);
        }

        if (response.resultType > 0 && response.resultType < lstLight.Count)
        {
            lstLight[response.resultType - 1].SetActive(true);
        }

        StartCoroutine(ShowHoldCards(response.cards, response.totalUserWin));

        if (response.canDouble)
        {
            // The result image index is resultType - 1, so resultType 1 shows lstResultImage[0].
            ShowResultImage(response.resultType - 1);
            SetState(PKJGameState.DOUBLE);
        }
        else
        {
            SetState(PKJGameState.PAY);
            StartCoroutine(ShowResult(response.totalUserWin));
        }
    }

    /// <summary>
    /// An out-of-range index shows no image, but the group still fades in over 0.3 s, waits 2 s and
    /// fades out over 0.3 s.
    /// </summary>
    public void ShowResultImage(int result)
    {
        for (int i = 0; i < lstResultImage.Count; i++)
        {
            lstResultImage[i].SetActive(false);
        }
        if (result < lstResultImage.Count && result >= 0)
        {
            lstResultImage[result].SetActive(true);
        }
        groupResult.DOFade(1f, 0.3f).OnComplete(() =>
        {
            groupResult.DOFade(0f, 0.3f).SetDelay(2f);
        });
    }

    IEnumerator ShowGoldEffect()
    {
        objGoldEffect.SetActive(true);
        yield return new WaitForSeconds(3f);
        objGoldEffect.SetActive(false);
    }

    private void RemoveHoldCard()
    {
        for (int i = 0; i < lstCards.Count; ++i)
        {
            lstCards[i].ShowCardHold(false);
        }
    }

    /// <summary>
    /// A non-empty list is stored as the same list object, so later toggles change the response's
    /// list; each index must be valid in lstCards.
    /// </summary>
    void SetHoldCard(List<int> cardsIndex)
    {
        if (cardsIndex != null && cardsIndex.Count > 0)
        {
            lstCardHold = cardsIndex;
        }
        else
        {
            lstCardHold = new List<int>();
        }
        if (cardsIndex != null)
        {
            for (int i = 0; i < cardsIndex.Count; ++i)
            {
                lstCards[cardsIndex[i]].ShowCardHold(true);
            }
        }
    }

    private void RemoveWinCard()
    {
        for (int i = 0; i < lstCards.Count; ++i)
        {
            lstCards[i].ShowCardWin(false);
        }
    }

    void SetWinCard(List<int> cardsIndex)
    {
        if (cardsIndex != null)
        {
            for (int i = 0; i < cardsIndex.Count; ++i)
            {
                lstCards[cardsIndex[i]].ShowCardWin(true);
            }
        }
    }

    /// <summary>
    /// Hold marks and tap callbacks are removed from every card, which ends toggling. Only cards
    /// that were not held are redrawn, and the 0.1 s delay applies only to them. Example: holding
    /// {0, 2} redraws cards 1, 3 and 4, and cards 0 and 2 keep their dealt faces.
    /// </summary>
    IEnumerator ShowHoldCards(List<string> cards, long winMoney)
    {
        for (int i = 0; i < lstCards.Count; ++i)
        {
            lstCards[i].ShowCardHold(false);
            lstCards[i].RemoveCallback();
            if (!lstCardHold.Contains(i))
            {
                Card card = new Card(cards[i]);
                lstCards[i].ShowCard(i, card);
                yield return new WaitForSeconds(0.1f);
            }
        }
        txtWinMoney.text = StringClass.FormatFormMoney(winMoney);
    }

    /// <summary>
    /// Clears hold marks, win marks and lights before the double round, then allows the big or
    /// small guess.
    /// </summary>
    private void PKJDoubleResponse(PKJ6_Response response)
    {
        Debug.LogError("Double response");
        ClientConfigs.User.money = response.money;
        ClientConfigs.User.money_k = response.moneyK;
        Broadcast.UpdateUserMoney(response.money);
        Broadcast.UpdateUserMoney(response.moneyK, MoneyType.MONEY_K);
        UpdateCredit();
        RemoveWinCard();
        RemoveHoldCard();
        RemoveWinLight();

        SetState(PKJGameState.BIG_OR_SMALL);
        StartCoroutine(ShowDoubleCards(response.cards, response.totalUserWin));
    }

    /// <summary>
    /// Entries that are empty, or that read "null" after trimming and lowercasing, are drawn with
    /// the fixed code "01".
    /// </summary>
    IEnumerator ShowDoubleCards(List<string> cards, long winMoney)
    {
        for (int i = 0; i < lstCards.Count; ++i)
        {
            if (!string.IsNullOrEmpty(cards[i]) && cards[i].ToLower().Trim() != "null")
            {
                Debug.LogError("Set card");
                Card card = new Card(cards[i]);
                lstCards[i].ShowCard(i, card);
            }
            else
            {
                Debug.LogError("Set card back");
                Card card = new Card("01");
                lstCards[i].ShowCard(i, card);
            }
            yield return new WaitForSeconds(0.1f);
        }
        txtWinMoney.text = StringClass.FormatFormMoney(winMoney);
    }

    /// <summary>
    /// canSelect keeps the player in BIG_OR_SMALL for another guess; otherwise the round pays out
    /// with totalUserWin.
    /// </summary>
    private void PKJBigOrSmallResponse(PKJ7_Response response)
    {
        Debug.LogError("Double select response");
        ClientConfigs.User.money = response.money;
        ClientConfigs.User.money_k = response.moneyK;
        Broadcast.UpdateUserMoney(response.money);
        Broadcast.UpdateUserMoney(response.moneyK, MoneyType.MONEY_K);
        UpdateCredit();
        StartCoroutine(ShowDoubleCards(response.cards, response.totalUserWin));

        if (response.canSelect)
        {
            SetState(PKJGameState.BIG_OR_SMALL);
        }
        else
        {
            SetState(PKJGameState.PAY);
            StartCoroutine(ShowResult(response.totalUserWin));
        }
    }

    /// <summary>
    /// Pays out with winMoney from the collect response rather than a totalUserWin field.
    /// </summary>
    private void PKJCollectResponse(PKJ9_Response response)
    {
        ClientConfigs.User.money = response.money;
        ClientConfigs.User.money_k = response.moneyK;
        Broadcast.UpdateUserMoney(response.money);
        Broadcast.UpdateUserMoney(response.moneyK, MoneyType.MONEY_K);
        UpdateCredit();
        SetState(PKJGameState.PAY);
        StartCoroutine(ShowResult(response.winMoney));
    }

    /// <summary>
    /// The popup closes even when no user data comes back; only a non-null response updates and
    /// broadcasts the user.
    /// </summary>
    private void RoomMiniGameOutResponse(User response)
    {
        if (response != null)
        {
            ClientConfigs.User.UpdateUser(response);
            Broadcast.UpdateUserInfo();
        }
        this.HideDialog();
    }

    /// <summary>
    /// Timeline: after 0.1 s it shows one fixed message when winMoney is zero, otherwise a message
    /// with the formatted amount, and clears the highlights. It then waits 2 s and removes the
    /// cards 0.1 s apart. With n cards, DEAL returns after about 2.1 + 0.1n seconds.
    /// </summary>
    IEnumerator ShowResult(long winMoney)
    {
        yield return new WaitForSeconds(0.1f);
        string result = winMoney == 0 ? "Thua cuộc" : "Thắng " + StringClass.FormatFormMoney(winMoney);
        DialogManager.ShowReceiveMoney(result);
        RemoveHoldCard();
        RemoveWinCard();
        RemoveWinLight();
        txtWinMoney.text = "0";
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < lstCards.Count; ++i)
        {
            lstCards[i].RemoveCard();
            yield return new WaitForSeconds(0.1f);
        }
        SetState(PKJGameState.DEAL);
    }

    void RemoveWinLight()
    {
        for (int i = 0; i < lstLight.Count; i++)
        {
            lstLight[i].SetActive(false);
        }
    }

    /// <summary>
    /// The popup closes only when the room-out response arrives.
    /// </summary>
    public void OnBtnCloseClicked()
    {
        roomMiniGameOutApi.sendRequest(currentRoomId);
    }

    /// <summary>
    /// One button serves three states. DEAL and HOLD lock input for 3 s, and DOUBLE uses the 1 s
    /// default. In HOLD the indices are sorted in place before sending; for example, taps on 3 then
    /// 0 send [0, 3], and no holds send an empty array.
    /// </summary>
    public void OnBtnDealClicked()
    {
        if (isWaitingTime)
        {
            return;
        }
        if (State == PKJGameState.DEAL)
        {
            Singleton<IEnumeratorHelper>.Instance.StartCoroutine(CheckWaitingTime(3));
            pkjDealApi.sendRequest(currentRoomId, lstBet[currentBetIndex]);
        }
        else if (State == PKJGameState.DOUBLE)
        {
            Singleton<IEnumeratorHelper>.Instance.StartCoroutine(CheckWaitingTime());
            pkjDoubleApi.sendRequest(currentRoomId);
        }
        else if (State == PKJGameState.HOLD)
        {
            Singleton<IEnumeratorHelper>.Instance.StartCoroutine(CheckWaitingTime(3));
            if (lstCardHold == null || lstCardHold.Count == 0)
            {
                lstCardHold = new List<int>();
            }
            else
            {
                lstCardHold.Sort();
            }
            pkjHoldApi.sendRequest(currentRoomId, lstCardHold.ToArray());
        }
    }

    public void OnBtnDoubleClicked()
    {
        if (isWaitingTime)
        {
            return;
        }
        // The lock starts even when State is not DOUBLE and no request goes out.
        Singleton<IEnumeratorHelper>.Instance.StartCoroutine(CheckWaitingTime());
        if (State == PKJGameState.DOUBLE)
        {
            pkjDoubleApi.sendRequest(currentRoomId);
        }
    }

    /// <summary>
    /// Not gated by State in code; SetState enables Min and Max only in DEAL.
    /// </summary>
    public void OnBtnMaxClicked()
    {
        currentBetIndex = lstBet.Count - 1;
        txtBetMoney.text = StringClass.FormatFormMoney(lstBet[currentBetIndex]);
        UpdateBetRewards(lstBet[currentBetIndex]);
    }

    public void OnBtnMinClicked()
    {
        currentBetIndex = 0;
        txtBetMoney.text = StringClass.FormatFormMoney(lstBet[currentBetIndex]);
        UpdateBetRewards(lstBet[currentBetIndex]);
    }

    public void OnBtnCollectClicked()
    {
        if (isWaitingTime)
        {
            return;
        }
        Singleton<IEnumeratorHelper>.Instance.StartCoroutine(CheckWaitingTime());
        pkjCollectApi.sendRequest(currentRoomId);
    }

    public void OnBtnBigClicked()
    {
        if (isWaitingTime)
        {
            return;
        }
        Singleton<IEnumeratorHelper>.Instance.StartCoroutine(CheckWaitingTime(.5f));
        if (State == PKJGameState.BIG_OR_SMALL)
        {
            pkjBigOrSmallApi.sendRequest(currentRoomId, true);
        }
    }

    public void OnBtnSmallClicked()
    {
        if (isWaitingTime)
        {
            return;
        }
        Singleton<IEnumeratorHelper>.Instance.StartCoroutine(CheckWaitingTime(.5f));
        if (State == PKJGameState.BIG_OR_SMALL)
        {
            pkjBigOrSmallApi.sendRequest(currentRoomId, false);
        }
    }

    public void OnBtnSubClicked()
    {
        if (State == PKJGameState.DEAL)
        {
            // Wraps downward: from index 0 it moves to the last bet.
            currentBetIndex--;
            if (currentBetIndex < 0)
            {
                currentBetIndex = lstBet.Count - 1;
            }
            txtBetMoney.text = StringClass.FormatFormMoney(lstBet[currentBetIndex]);
            UpdateBetRewards(lstBet[currentBetIndex]);
        }
    }

    public void OnBtnPlusClicked()
    {
        if (State == PKJGameState.DEAL)
        {
            currentBetIndex++;
            // Wraps upward: with 4 bets, index 3 becomes 4 % 4 = 0.
            currentBetIndex = currentBetIndex % lstBet.Count;
            txtBetMoney.text = StringClass.FormatFormMoney(lstBet[currentBetIndex]);
            UpdateBetRewards(lstBet[currentBetIndex]);
        }
    }

    /// <summary>
    /// Uses the stored room id; the reply runs through PKJEnterResponse like a fresh entry.
    /// </summary>
    public void CallReconnect()
    {
        pkjReconnectApi.sendRequest(currentRoomId);
    }

    public void OnSelectRoomClose()
    {
        this.HideDialog();
    }

    /// <summary>
    /// Started on the IEnumeratorHelper singleton rather than this popup, so the lock clears even
    /// if the popup is deactivated. Handlers return early while the lock is set, so only one lock
    /// runs at a time.
    /// </summary>
    IEnumerator CheckWaitingTime(float waitingTime = 1)
    {
        isWaitingTime = true;
        yield return new WaitForSeconds(waitingTime);
        isWaitingTime = false;
    }
}
