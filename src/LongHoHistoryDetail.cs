/*
 * A popup that loads and shows the detail of one past round. Init stores the round and money type,
 * and each OnEnable shows the loading object and sends the request. The response fills the two
 * card rows, plays the win and lose animations and sizes the bet list. Rows of that list call
 * GetHistoryDataIndex through the static Instance, so Init must run before the popup is enabled.
 */
using Assets.Scripts.XocDia.Controllers.Api.HIS;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.TXM;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LongHoHistoryDetail : UIPopUp
{
    public static LongHoHistoryDetail Instance;
    public List<Image> lstResultHoImage;
    public List<Image> lstResultLongImage;
    public GameObject LoadingObject;
    public GameObject contentDetail;

    public LoopVerticalScrollRect scrollHistory;

    public Animator longAnim;
    public Animator hoAnim;

    RoundHistory roundHistory;
    LHOHistoryDetailApi historyApi;
    int moneyType;
    LHOHistory historyData;
    protected override void AwakeView()
    {
        Instance = this;
        base.AwakeView();
        InitAPI();
    }



    public void Init(RoundHistory roundHistory, int moneyType)
    {
        this.roundHistory = roundHistory;
        this.moneyType = moneyType;
        InitAPI();
    }


    /// <summary>
    /// Waits 0.1 s, then plays states on animator layers 0 and 1. A result of 0 plays one set of
    /// Long and Ho states, and any other value plays the swapped set.
    /// </summary>
    IEnumerator ShowAnim(int resultType)
    {
        yield return new WaitForSeconds(0.1f);

        if (resultType == 0)
        {
            longAnim.Play("LongNhun", 0);
            longAnim.Play("LongThang", 1);

            hoAnim.Play("HoKhongNhun", 0);
            hoAnim.Play("HoKhoc", 1);
        }
        else
        {
            longAnim.Play("LongKhongNhun", 0);
            longAnim.Play("LongKhoc", 1);

            hoAnim.Play("HoNhun", 0);
            hoAnim.Play("HoThang", 1);
        }
    }
    /// <summary>
    /// Called from both AwakeView and Init; the null check means the API object and its handler are
    /// set up only once.
    /// </summary>
    void InitAPI()
    {
        if (historyApi == null)
        {
            historyApi = new LHOHistoryDetailApi();
            historyApi.attachViewBase(this);
            historyApi.handler = HandleHistoryDetailResponse;
        }
    }
    void HandleHistoryDetailResponse(LHOHistory response)
    {
        // The coroutine is started on the shared helper singleton, not on this popup.
        Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowAnim(roundHistory.result));
        this.historyData = response;

        // results[0] fills the Long cards and results[1] the Ho cards, one image per card code.
        SetResultImage(response.results[0], lstResultLongImage);
        SetResultImage(response.results[1], lstResultHoImage);

        LoadingObject.SetActive(false);
        contentDetail.SetActive(true);

        // The list gets as many rows as the longer of the tai and xiu lists. The shorter side
        // returns null for its missing rows. Example: 5 tai and 3 xiu bets give 5 rows, with xiu
        // null in rows 3 and 4.
        scrollHistory.totalCount = response.tai.Count > response.xiu.Count ? response.tai.Count : response.xiu.Count;
        scrollHistory.RefillCells(0);
    }
    void SetResultImage(string[] result, List<Image> images)
    {
        for (int i = 0, max = result.Length; i < max; i++)
        {
            SetCardImage(new Card(result[i]), images[i]);
        }
    }

    public void SetCardImage(Card card, Image transform)
    {
        var cardName = string.Format("card_{0}_{1}", card.CardNumber, card.CardType);
        LoadAssetBundle.LoadSprite(transform, "card", "CardAtlas", cardName);
    }
    void OnEnable()
    {
        LoadingObject.SetActive(true);
        // Uses the roundHistory and moneyType stored by Init, and hides the content until the
        // response arrives.
        historyApi.sendRequest(ClientConfigs.User.userId, "LHO", roundHistory.roundId, moneyType);
        contentDetail.SetActive(false);
    }

    void OnDisable()
    {
        scrollHistory.ClearCells();
    }

    public TXMBetSlot GetHistoryDataIndex(int index, bool isTai)
    {
        if (isTai)
        {
            return index < historyData.tai.Count ? historyData.tai[index] : null;
        }
        else
        {
            return index < historyData.xiu.Count ? historyData.xiu[index] : null;
        }
    }
}
