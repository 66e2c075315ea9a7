/*
 * Runs the mini-poker screen: entering the room, betting per spin, animating the returned cards
 * and result, updating balances and the pot display, and spinning automatically on request. Two
 * flags gate play. canPlay is cleared when a bet is sent and set again after the result sequence
 * or a null bet reply. isCanPlayPush is set by a step push with index 0 and awaited by
 * WaitForStepPush after an enter or reconnect reply. With auto-spin on, each finished result
 * sequence calls OnBtnPlayClicked again until the toggle, a type-3 error or a resume from pause
 * turns it off.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers.Api;
using Assets.Scripts.XocDia.Controllers.Api.HIS;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.PKM;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.PKM;
using Assets.Scripts.XocDia.Controllers.Api.ROM;
using Assets.Scripts.XocDia.Network.HIS;

public class MiniPokerMainView : MiniGameSelect
{
    public static MiniPokerMainView Instance;

    PKMEnterApi pkmEnterApi;
    PKMStepPushApi pkmStepPushApi;
    public bool isCanPlayPush;
    PKMReconnectApi pkmReconnectApi;
    bool isAutoSpin;
    PKMBetApi pkmBetApi;
    public int moneyType = 0;
    PKM0_Response roomInfo;
    int currentBetIndex = 0;

    /// <summary>
    /// Stake sent with each bet; OnBtnSelectBetClicked keeps it in step with currentBetIndex, which
    /// picks the pot amount shown.
    /// </summary>
    long currentBetValue = 100;

    public List<MiniPokerCardView> lstCardView;
    public List<GameObject> lstResult;
    public CanvasGroup groupResult;
    public bool canPlay = true;
    Coroutine coroutineSpin;
    public Text txtPot, txtResultMoney, txtWinUserMoney, txtLoseUserMoney, txtPotPosition;

    public Animator playAnimator;

    public PopUpReceiveMoney PopUpReceiveMoney;

    void Awake()
    {
        // Only the first instance survives; a later one destroys its GameObject before creating
        // any APIs.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        pkmEnterApi = new PKMEnterApi();
        pkmEnterApi.attachViewBase(this);
        pkmEnterApi.handler = PKMEnterResponse;

        pkmReconnectApi = new PKMReconnectApi();
        pkmReconnectApi.attachViewBase(this);
        // Reconnect replies share the enter handler, so both restore roomInfo and wait for the
        // next step-0 push.
        pkmReconnectApi.handler = PKMEnterResponse;

        pkmBetApi = new PKMBetApi();
        pkmBetApi.attachViewBase(this);
        pkmBetApi.handler = PKMBetResponse;

        pkmStepPushApi = new PKMStepPushApi();
        pkmStepPushApi.attachViewBase(this);
        pkmStepPushApi.handler = PKMStepPush;
        roomMiniGameOutApi = new RoomMiniGameOutApi();
        roomMiniGameOutApi.attachViewBase(this);
        roomMiniGameOutApi.handler = RoomMiniGameOutResponse;
        Invoke("HideResult", 2);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Enter is sent with no arguments each time the view opens; its reply sets roomInfo, which
        // OnBtnPlayClicked requires.
        pkmEnterApi.sendRequest(new object[]
        {
        });
        BroadcastManager<HuInfo>.BroadcastRegister(OnHuUpdate);
        // Seeds the pot display from cached pot data; the fallback HuInfo has a different gameId,
        // so OnHuUpdate ignores it and the texts keep their previous values.
        if (ClientConfigs.PotData != null && ClientConfigs.PotData.GamePots.ContainsKey("pkm"))
        {
            OnHuUpdate(ClientConfigs.PotData.GamePots["pkm"]);
        }
        else
        {
            OnHuUpdate(new HuInfo { gameId = "spn", money = new long[3] });
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        BroadcastManager<HuInfo>.BroadcastUnRegister(OnHuUpdate);
        dialogPopup.transform.localPosition = Vector3.zero;
        TopManager.Instance.CheckBackgroundCover();
    }

    void OnHuUpdate(HuInfo response)
    {
        // Only updates tagged "pkm" in any case are shown, using the selected bet level's entry;
        // e.g. currentBetIndex 1 shows money[1], and a loseMoney or position array too short for
        // the index shows "0".
        if (!string.IsNullOrEmpty(response.gameId) && response.gameId.ToLower() == "pkm".ToLower())
        {
            txtPot.text = StringClass.FormatFormMoney(response.money[currentBetIndex]);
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

    void PKMStepPush(PKM2_Push response)
    {
        if (ServerConfigs.IsShowWinUserMoney)
        {
            txtWinUserMoney.gameObject.SetActive(true);
            txtWinUserMoney.text = response.winUserMoney + string.Empty;
            txtLoseUserMoney.gameObject.SetActive(true);
            txtPotPosition.gameObject.SetActive(true);
        }
        else
        {
            if (txtWinUserMoney != null)
                txtWinUserMoney.gameObject.SetActive(false);
            txtLoseUserMoney.gameObject.SetActive(false);
            txtPotPosition.gameObject.SetActive(false);
        }
        // Step index 0 is the signal WaitForStepPush polls for.
        if (response.step.index == 0)
        {
            isCanPlayPush = true;
        }
    }

    public override void handleErrorMessage(string code, int type, ErrorMessage errorMessage)
    {
        base.handleErrorMessage(code, type, errorMessage);
        // An error of type 3 for code "pkm" stops auto-spin so the next result does not trigger
        // another bet.
        if (code.ToLower() == "pkm" && type == 3)
        {
            isAutoSpin = false;
        }
    }

    void PKMEnterResponse(PKM0_Response response)
    {
        Debug.LogError("PKMEnterResponse");
        roomInfo = response;
        StartCoroutine(WaitForStepPush());
    }

    /// <summary>
    /// Polls every half second until a step-0 push arrives, then reopens play and resumes auto-spin
    /// if it is on.
    /// </summary>
    IEnumerator WaitForStepPush()
    {
        while (!isCanPlayPush)
        {
            yield return new WaitForSeconds(0.5f);
        }
        canPlay = true;
        if (isAutoSpin)
        {
            OnBtnPlayClicked();
        }
    }

    void PKMBetResponse(PKM3_Response response)
    {
        if (response != null)
        {
            // moneyAfterBet goes into the balance matching moneyType: money for 0, money_k
            // otherwise.
            if (moneyType == 0)
            {
                ClientConfigs.User.money = response.moneyAfterBet;
            }
            else
            {
                ClientConfigs.User.money_k = response.moneyAfterBet;
            }
            Broadcast.UpdateUserMoney(response.moneyAfterBet, moneyType);
            if (playAnimator != null)
            {
                playAnimator.Play("Play", 0, 0);
            }
            if (coroutineSpin != null)
            {
                StopCoroutine(coroutineSpin);
            }
            // The result sequence runs on the IEnumeratorHelper singleton rather than on this
            // component, so it is not stopped by this GameObject becoming inactive.
            coroutineSpin = Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowResult(response));
        }
        else
        {
            canPlay = true;
        }
    }

    IEnumerator ShowResult(PKM3_Response response)
    {
        List<string> lstCardResult = response.cards;
        var result = response.result;
        // The server result is shifted by one to index lstResult; e.g. 6 becomes 7, which selects
        // lstResult[7] and, with moneyType 0, triggers the pot effect for userReceived.
        result += 1;
        var winMoney = response.userReceived;
        PlaySpinSound();
        // Each card starts 0.1 s after the previous one; lstCardView needs at least as many views
        // as there are cards.
        for (int i = 0; i < lstCardResult.Count; i++)
        {
            Card card = new Card(lstCardResult[i]);
            lstCardView[i].SpinCard(card, isAutoSpin);
            yield return new WaitForSeconds(0.1f);
        }
        // Gives the spins time to finish: 2.5 s, or 0.75 s with auto-spin.
        yield return new WaitForSeconds(2.5f * (isAutoSpin ? 0.3f : 1f));
        if (moneyType == 0 && result >= 7)
        {
            TopManager.Instance.ShowPotEffect(winMoney);
        }
        StopSpinSound();
        for (int i = 0; i < lstResult.Count; i++)
        {
            lstResult[i].SetActive(false);
        }

        if (result < lstResult.Count)
        {
            lstResult[result].SetActive(true);
        }
        groupResult.DOFade(1, 0.3f);
        yield return new WaitForSeconds(2 * (isAutoSpin ? 0.3f : 1f));
        groupResult.DOFade(0, 0.3f);
        yield return new WaitForSeconds(0.3f);
        UpdateCredits(response.user);

        // The receive-money popup appears only while the view is active and adds two seconds
        // before play reopens.
        if (gameObject.activeSelf && response.userReceived > 0)
        {
            PopUpReceiveMoney.ShowReceiveMoney("+" + StringClass.FormatFormMoney(response.userReceived));
            yield return new WaitForSeconds(2.0f);
        }
        if (response.payHu > 0)
        {
            TopEffect.ShowPotEffect(response.payHu);
        }

        // Play reopens here, not on a step push; isCanPlayPush only gates the wait after an enter
        // or reconnect reply.
        canPlay = true;
        if (isAutoSpin)
        {
            OnBtnPlayClicked();
        }
    }

    #region Button ckicked

    public void OnBtnTopHonorsClicked()
    {
        TopHonorView.Instance.ShowTopHonorByGameId("pkm");
    }

    public void OnBtnStopClicked()
    {
    }

    public void OnBtnPlayClicked()
    {
        // Both flags are cleared before the request, so taps and auto-spin cannot send another bet
        // until this one resolves.
        if (canPlay && roomInfo != null)
        {
            canPlay = false;
            isCanPlayPush = false;
            Debug.LogError("Send PKM3");
            pkmBetApi.sendRequest(new object[]
            {
                roomInfo.infoK.roomId,currentBetValue,moneyType
            });
        }
    }

    /// <summary>
    /// Shows a result by its lstResult index as given, without the +1 shift, then fades in, holds
    /// two seconds and fades out before reopening play and continuing auto-spin.
    /// </summary>
    public void ShowResult(int result)
    {
        for (int i = 0; i < lstResult.Count; i++)
        {
            lstResult[i].SetActive(false);
        }

        if (result < lstResult.Count)
        {
            lstResult[result].SetActive(true);
        }
        groupResult.DOFade(1, 0.3f).OnComplete(() => 
        {
            groupResult.DOFade(0, 0.3f).SetDelay(2).OnComplete(() => 
            {
                canPlay = true;
                if (isAutoSpin)
                {
                    OnBtnPlayClicked();
                }
            });
        });
    }

    public void HideResult()
    {
        groupResult.DOFade(0, 0.3f);
    }

    public void OnBtnAutoSpinClicked()
    {
        isAutoSpin = !isAutoSpin;
        if (isAutoSpin)
        {
            OnBtnPlayClicked();
        }
    }

    public void OnBtnSwitchMoneyTypeClicked()
    {
        // Toggles between 0 and 1; ChangeMoneyType then broadcasts the balance of the new type.
        int newType = moneyType == 0 ? 1 : 0;
        ChangeMoneyType(newType);
    }

    public void OnBtnPhinhClicked()
    {
        if (moneyType == 1)
        {
            ChangeMoneyType(0);
        }
    }

    public void OnBtnXuClicked()
    {
        if (moneyType == 0)
        {
            ChangeMoneyType(1);
        }
    }

    void ChangeMoneyType(int type)
    {
        moneyType = type;
        // Broadcasts money for type 0 and money_k for any other type so listeners show the balance
        // in use.
        if (moneyType == 0)
        {
            Debug.LogError("Broadcast money: " + ClientConfigs.User.money + ", type 0");
            Broadcast.UpdateUserMoney(ClientConfigs.User.money, 0);
        }
        else
        {
            Debug.LogError("Broadcast money: " + ClientConfigs.User.money_k + ", type 1");
            Broadcast.UpdateUserMoney(ClientConfigs.User.money_k, 1);
        }
    }

    public void OnBtnSelectBetClicked(int bet)
    {
        currentBetValue = bet;
        // 100 selects pot index 0, 1000 index 1, and any other stake index 2, e.g. 10000 gives 2.
        // The pot text is then refreshed from cached data for the new index.
        if (bet == 100)
        {
            currentBetIndex = 0;
        }
        else if (bet == 1000)
        {
            currentBetIndex = 1;
        }
        else
        {
            currentBetIndex = 2;
        }
        if (ClientConfigs.PotData != null && ClientConfigs.PotData.GamePots.ContainsKey("pkm"))
        {
            OnHuUpdate(ClientConfigs.PotData.GamePots["pkm"]);
        }
    }

    #endregion Button ckicked

    void OnApplicationPause(bool pause)
    {
        // Auto-spin is turned off when the app resumes, not when it pauses.
        if (!pause)
        {
            StopAutoPlay();
        }
    }

    void StopAutoPlay()
    {
        isAutoSpin = false;
    }

    /// <summary>
    /// Asks for the room by roomInfo's info.roomId, or enters it when roomInfo is not set yet; the
    /// enter handler runs again on reply.
    /// </summary>
    public void CallReconnect()
    {
        // Cleared so the WaitForStepPush started by the reply waits for a fresh step-0 push before
        // play reopens.
        isCanPlayPush = false;
        if (roomInfo == null)
        {
            // Not in the room yet (its enter reply was lost with the connection): enter as OnEnable does.
            pkmEnterApi.sendRequest(new object[] { });
            return;
        }
        pkmReconnectApi.sendRequest(new object[]
        {
            roomInfo.info.roomId
        });
    }
    private RoomMiniGameOutApi roomMiniGameOutApi;

    /// <summary>
    /// Updates and rebroadcasts the user only for a non-null reply, but closes the dialog either
    /// way.
    /// </summary>
    private void RoomMiniGameOutResponse(User response)
    {
        if (response != null)
        {
            ClientConfigs.User.UpdateUser(response);
            Broadcast.UpdateUserInfo();
        }
        HideDialog();
    }

    /// <summary>
    /// Writes both balances from the result and broadcasts each with its own money type.
    /// </summary>
    void UpdateCredits(UserResult user)
    {
        if (user != null)
        {
            ClientConfigs.User.money = user.money;
            ClientConfigs.User.money_k = user.money_k;
            Broadcast.UpdateUserMoney(user.money);
            Broadcast.UpdateUserMoney(user.money_k, MoneyType.MONEY_K);
        }
    }

    void PlaySpinSound()
    {
        // Sound calls are skipped when no MasterAudio instance exists.
        if (MasterAudio.Instance == null)
            return;
        MasterAudio.PlaySound("MiniPokerSpin", 1f, null, 0f, "Spin");
    }

    void StopSpinSound()
    {
        if (MasterAudio.Instance == null)
            return;
        MasterAudio.StopAllOfSound("MiniPokerSpin");
    }

    public void OnSelectClicked()
    {
        TopManager.Instance.SelectMiniGame(GameEnum.PokerMini, 0);
    }
}
