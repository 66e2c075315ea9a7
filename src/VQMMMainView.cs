/*
 * Runs one lucky-wheel popup from its network replies. AwakeView builds one request object per
 * call and wires each to its handler; every enabling sends the enter request, and the enter or
 * reconnect reply stores the room in roomInfo. A spin click locks the view with isSpinning, the
 * bet reply turns the wheels, and ShowResult shows the prizes and updates money before unlocking.
 * Closing asks the server to leave the room and hides the popup when the reply arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.HIS;
using Assets.Scripts.XocDia.Controllers.Api.ROM;
using Assets.Scripts.XocDia.Controllers.Api.SPN;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.SPN;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// VQMM lucky wheel (popup opened by TopManager.ShowGameVQMM): enters the wheel room (spn,0),
/// spins for the room's bet or a free turn (spn,3) and turns each wheel to the slice of its prize,
/// then shows the prizes. The history (HIS,6) lists past spins.
/// </summary>
public class VQMMMainView : MiniGameSelect
{
    public const string GameId = "SPN";

    public static VQMMMainView Instance;

    /// <summary>
    /// One wheel per prize in a spin reply (items[i] turns lstWheel[i]); each has resultNumber
    /// slices.
    /// </summary>
    public List<Transform> lstWheel;
    /// <summary>
    /// Slices per wheel; a prize index i sits at 360 * i / resultNumber degrees.
    /// </summary>
    public int resultNumber = 10;
    public float spinTime = 5;

    public Text txtBet;
    public Text txtFreeTurn;
    public Text txtResult;
    public Text txtWinUserMoney;

    public GameObject objHistory;
    /// <summary>
    /// One line per past spin, newest first.
    /// </summary>
    public List<Text> lstHistoryText;

    SPNEnterApi spnEnterApi;
    SPNReconnectApi spnReconnectApi;
    SPNBetApi spnBetApi;
    SPNStepPushApi spnStepPushApi;
    SPNHistoryApi spnHistoryApi;
    RoomMiniGameOutApi roomMiniGameOutApi;

    SPN0_Response roomInfo;
    /// <summary>
    /// Full backward turns made before a wheel stops on its slice.
    /// </summary>
    const int roundNumber = 5;
    /// <summary>
    /// Blocks new spins from the click until ShowResult ends or the bet fails; enter and reconnect
    /// replies also clear it.
    /// </summary>
    bool isSpinning;

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;

        spnEnterApi = new SPNEnterApi();
        spnEnterApi.attachViewBase(this);
        spnEnterApi.handler = SPNEnterResponse;

        spnReconnectApi = new SPNReconnectApi();
        spnReconnectApi.attachViewBase(this);
        spnReconnectApi.handler = SPNEnterResponse;

        spnBetApi = new SPNBetApi();
        spnBetApi.attachViewBase(this);
        spnBetApi.handler = SPNBetResponse;
        spnBetApi.handlerError = SPNBetError;

        spnStepPushApi = new SPNStepPushApi();
        spnStepPushApi.attachViewBase(this);
        spnStepPushApi.handler = SPNStepPush;

        spnHistoryApi = new SPNHistoryApi();
        spnHistoryApi.attachViewBase(this);
        spnHistoryApi.handler = SPNHistoryResponse;

        roomMiniGameOutApi = new RoomMiniGameOutApi();
        roomMiniGameOutApi.attachViewBase(this);
        roomMiniGameOutApi.handler = RoomMiniGameOutResponse;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Without a logged-in user no room is entered, so roomInfo stays as it was and spinning is
        // refused.
        if (ClientConfigs.User == null)
        {
            return;
        }
        isSpinning = false;
        txtResult.text = string.Empty;
        spnEnterApi.sendRequest();
    }

    /// <summary>
    /// Called by TopManager.CallAllGameReconnect after the session is restored.
    /// </summary>
    public void CallReconnect()
    {
        // Only a view that has already entered a room can reconnect, since the request needs its
        // roomId.
        if (roomInfo != null)
        {
            spnReconnectApi.sendRequest(roomInfo.roomId);
        }
    }

    void SPNEnterResponse(SPN0_Response response)
    {
        // Enter and reconnect replies both land here, so a reconnect also refreshes the bet and
        // free turns and unlocks spinning.
        roomInfo = response;
        txtBet.text = StringClass.FormatFormMoney(response.bet);
        txtFreeTurn.text = response.freeTurn.ToString();
        isSpinning = false;
    }

    void SPNStepPush(SPN2_Push response)
    {
        // Whether the win amount shows at all is decided by the server setting on each push.
        txtWinUserMoney.gameObject.SetActive(ServerConfigs.IsShowWinUserMoney);
        txtWinUserMoney.text = StringClass.FormatFormMoney(response.winUserMoney);
    }

    /// <summary>
    /// A free turn is used first; otherwise the room's bet is paid in Ring.
    /// </summary>
    public void OnBtnSpinClicked()
    {
        if (isSpinning || roomInfo == null || ClientConfigs.User == null)
        {
            return;
        }
        // With a free turn left the money check is skipped; otherwise a bet above the balance is
        // refused before any request is sent.
        if (roomInfo.freeTurn <= 0 && roomInfo.bet > ClientConfigs.User.money)
        {
            DialogManager.ShowNotification("Quý khách không đủ tiền để quay.");
            return;
        }
        isSpinning = true;
        txtResult.text = string.Empty;
        spnBetApi.sendRequest(roomInfo.roomId, roomInfo.bet);
    }

    void SPNBetResponse(SPN3_Response response)
    {
        if (roomInfo.freeTurn <= 0)
        {
            ClientConfigs.User.money = response.moneyAfterBet;
            Broadcast.UpdateUserMoney(ClientConfigs.User.money, 0);
        }
        roomInfo.freeTurn = response.freeTurn;
        txtFreeTurn.text = response.freeTurn.ToString();

        // Five full turns backward plus the prize slice, as in VQMMMiniView.
        Tween last = null;
        for (int i = 0; response.items != null && i < response.items.Length && i < lstWheel.Count; i++)
        {
            Transform wheel = lstWheel[i];
            // The start angle is reduced to within one turn, so each spin covers about roundNumber
            // turns plus the slice.
            wheel.localEulerAngles = new Vector3(0, 0, wheel.localEulerAngles.z % 360);
            // Example with index 3 and 10 slices: -360 * 5 + 360 * 3 / 10 = -1800 + 108 = -1692
            // degrees.
            float angle = (-360 * roundNumber) + ((360f * response.items[i].index) / resultNumber);
            last = wheel.DORotate(new Vector3(0, 0, angle), spinTime, RotateMode.FastBeyond360);
        }
        // Every wheel tweens for the same spinTime, so the last tween's end stands for all of them
        // and ShowResult starts once.
        if (last != null)
        {
            last.OnComplete(() =>
            {
                // Started on the shared helper rather than on this view, since Unity stops a
                // coroutine when its object is deactivated.
                Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowResult(response));
            });
        }
        else
        {
            // With no items or no wheels nothing turns, and the result is shown at once so
            // isSpinning is still released.
            Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowResult(response));
        }
    }

    IEnumerator ShowResult(SPN3_Response response)
    {
        List<string> gifts = new List<string>();
        for (int i = 0; response.items != null && i < response.items.Length; i++)
        {
            // Only prizes with a positive value are listed and announced.
            if (response.items[i].gift != null && response.items[i].gift.value > 0)
            {
                gifts.Add(response.items[i].gift.GetDescription());
            }
        }
        txtResult.text = string.Join(", ", gifts);
        if (gifts.Count > 0)
        {
            DialogManager.ShowReceiveMoney(txtResult.text);
        }
        if (response.payHu > 0)
        {
            TopEffect.ShowPotEffect(response.payHu);
        }
        // The one-second wait comes before the server's balances replace the local ones, and both
        // money kinds are broadcast, money as 0 and money_k as 1.
        yield return new WaitForSeconds(1);
        if (response.user != null)
        {
            ClientConfigs.User.money = response.user.money;
            ClientConfigs.User.money_k = response.user.money_k;
            Broadcast.UpdateUserMoney(ClientConfigs.User.money, 0);
            Broadcast.UpdateUserMoney(ClientConfigs.User.money_k, 1);
        }
        isSpinning = false;
    }

    void SPNBetError(ErrorMessage errorMessage)
    {
        // A failed bet unlocks the wheel so the player can try again.
        isSpinning = false;
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", errorMessage.message, null, null, null, null);
    }

    public void OnBtnHistoryClicked()
    {
        objHistory.SetActive(true);
        // The panel opens before the reply; lines keep their old text until SPNHistoryResponse
        // fills them.
        spnHistoryApi.sendRequest(ClientConfigs.User.userId, GameId);
    }

    public void OnBtnCloseHistoryClicked()
    {
        objHistory.SetActive(false);
    }

    /// <summary>
    /// Each line: the time (UTC+7) and the prizes of that spin.
    /// </summary>
    void SPNHistoryResponse(List<HIS6_Response> response)
    {
        for (int i = 0; i < lstHistoryText.Count; i++)
        {
            if (i >= response.Count)
            {
                lstHistoryText[i].text = string.Empty;
                continue;
            }
            HIS6_Response item = response[i];
            // created counts seconds since the Unix epoch in UTC; created = 0 prints "07:00
            // 01/01".
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(item.created).AddHours(7);
            List<string> gifts = new List<string>();
            for (int j = 0; item.results != null && j < item.results.Count; j++)
            {
                HIS6Gift gift = item.results[j].gift;
                if (gift != null && gift.value > 0)
                {
                    // A prize's own description is preferred, else its value as grouped money.
                    gifts.Add(string.IsNullOrEmpty(gift.description) ? StringClass.FormatFormMoney(gift.value) : gift.description);
                }
            }
            lstHistoryText[i].text = time.ToString("HH:mm dd/MM") + "  " + string.Join(", ", gifts);
        }
    }

    public void OnBtnTopHonorsClicked()
    {
        TopHonorView.Instance.ShowTopHonorByGameId(GameId, string.Empty);
    }

    public void OnBtnCloseClicked()
    {
        // Without a room entered no leave request is sent and the popup hides at once, leaving the
        // user unchanged.
        if (roomInfo != null && roomInfo.roomId > 0)
        {
            roomMiniGameOutApi.sendRequest(roomInfo.roomId);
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
        HideDialog();
    }

    public void OnSelectClicked()
    {
        TopManager.Instance.SelectMiniGame(GameEnum.VQMM, 0);
    }
}
