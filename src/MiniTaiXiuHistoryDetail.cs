using System;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Api.HIS;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.TXM;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup for one Tai Xiu round (the twin of LongHoHistoryDetail): the three dice, the winning
/// side and the bets placed on Tai and on Xiu side by side. Next/previous walk the history kept by
/// TaiXiuMiniView.
/// </summary>
public class MiniTaiXiuHistoryDetail : UIPopUp
{
    public static MiniTaiXiuHistoryDetail Instance;

    public Text txtRoundId;
    public Text txtTime;
    public Text txtResult;
    public Text txtTotalTai;
    public Text txtTotalXiu;
    public List<Image> lstResultImage;

    /// <summary>
    /// Dice faces 1 to 6.
    /// </summary>
    public List<Sprite> lstResultSprite;

    public GameObject LoadingObject;
    public GameObject contentDetail;

    /// <summary>
    /// Row i shows the i-th bet of each side.
    /// </summary>
    public List<MiniTaiXiuHistoryDetailSlotView> lstSlotTai;
    public List<MiniTaiXiuHistoryDetailSlotView> lstSlotXiu;

    RoundHistory roundHistory;
    TXMHistoryDetailApi historyApi;
    int moneyType;

    protected override void AwakeView()
    {
        Instance = this;
        base.AwakeView();
        InitAPI();
    }

    /// <summary>
    /// Called before the popup is shown: OnEnable requests the round stored here. A popup that is
    /// already open requests it at once.
    /// </summary>
    public void Init(RoundHistory history, int moneyType)
    {
        this.roundHistory = history;
        this.moneyType = moneyType;
        InitAPI();
        if (gameObject.activeInHierarchy)
        {
            SendRequest();
        }
    }

    void InitAPI()
    {
        if (historyApi == null)
        {
            historyApi = new TXMHistoryDetailApi();
            historyApi.attachViewBase(this);
            historyApi.handler = HandleHistoryDetailResponse;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SendRequest();
    }

    void SendRequest()
    {
        if (roundHistory == null || ClientConfigs.User == null)
        {
            return;
        }
        LoadingObject.SetActive(true);
        contentDetail.SetActive(false);
        txtRoundId.text = "#" + roundHistory.roundId;
        historyApi.sendRequest(ClientConfigs.User.userId, MiniTaiXiuMainView.GameId, roundHistory.roundId, moneyType);
    }

    void HandleHistoryDetailResponse(HIS2_Response response)
    {
        LoadingObject.SetActive(false);
        contentDetail.SetActive(true);

        // created is Unix seconds, shown at UTC+7.
        DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(response.created).AddHours(7);
        txtTime.text = time.ToString("HH:mm:ss dd/MM/yyyy");

        int total = 0;
        if (response.results != null)
        {
            for (int i = 0; i < response.results.Count && i < lstResultImage.Count; i++)
            {
                total += response.results[i];
                int face = response.results[i] - 1;
                if (face >= 0 && face < lstResultSprite.Count)
                {
                    lstResultImage[i].sprite = lstResultSprite[face];
                }
            }
        }
        // The winning side comes from the history entry (0 is Tai), as the server decided it.
        txtResult.text = total + " - " + (roundHistory.result == 0 ? "TÀI" : "XỈU");

        txtTotalTai.text = StringClass.FormatFormMoney(FillSide(response.tai, lstSlotTai));
        txtTotalXiu.text = StringClass.FormatFormMoney(FillSide(response.xiu, lstSlotXiu));
    }

    /// <summary>
    /// Fills one column and returns the sum of its stakes; rows past the end of the list are
    /// cleared.
    /// </summary>
    long FillSide(List<TXMBetSlot> bets, List<MiniTaiXiuHistoryDetailSlotView> rows)
    {
        long total = 0;
        int count = bets != null ? bets.Count : 0;
        for (int i = 0; i < count; i++)
        {
            total += bets[i].bet;
        }
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].SetUpData(i < count ? bets[i] : null, i);
        }
        return total;
    }

    public void OnBtnNextClicked()
    {
        ShowOtherRound(1);
    }

    public void OnBtnPreviousClicked()
    {
        ShowOtherRound(-1);
    }

    void ShowOtherRound(int page)
    {
        if (roundHistory == null)
        {
            return;
        }
        RoundHistory other = TaiXiuMiniView.Instance.GetNextHistory(roundHistory.roundId, page);
        if (other != null)
        {
            roundHistory = other;
            SendRequest();
        }
    }
}
