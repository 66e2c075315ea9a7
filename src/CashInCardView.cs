/*
 * Runs the phone-card top-up screen. Awake creates the top-up API client, then builds the rate
 * rows and price buttons from telPriceIn and shows only the network toggles listed in
 * telServiceIn. Each time the view is shown, OnEnable clears both choices. OnTelChanged and
 * OnPriceChanged store the chosen indexes, and the accept button sends the card number, serial, a
 * card type string and the chosen price. OnTraResponse writes the returned balances, vip and level
 * into ClientConfigs.User, broadcasts them and shows a summary popup.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Controllers.Entity;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.TRA;
using Facebook.Unity;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashInCardView : ViewBase
{
    public InputField tbCardNumber;
    public InputField tbCardSeri;

    public Text txtTel;
    public Text txtPrice;

    public Transform contentExchange;

    public List<GameObject> lstTelService;
    public List<Text> lstTelPrice;

    private TRACadApi traCadApi;

    /// <summary>
    /// Indexed directly by currentCode, so its order must match the indexes the network buttons
    /// pass to OnTelChanged (0 to 3).
    /// </summary>
    string[] cardType = new string[] { "viettel", "vinaphone", "mobifone", "gate" };

    /// <summary>
    /// Both indexes use -1 for "nothing chosen", and OnBtnAcceptClicked refuses to send while
    /// either is -1.
    /// </summary>
    private int currentCode;
    private int priceIndex = -1;

    void InitApi()
    {
        // The null check lets InitApi be called more than once without creating a second client or
        // handler.
        if (traCadApi == null)
        {
            traCadApi = new TRACadApi();
            traCadApi.attachViewBase(this);
            traCadApi.handler = OnTraResponse;
        }
    }

    void Awake()
    {
        InitApi();
        InitCardRate();
        InitTelService();
    }

    void InitTelService()
    {
        for (int i = 0; i < lstTelService.Count; i++)
        {
            // All toggles are hidden first, then only the listed ones are shown. For example,
            // telServiceIn = [0, 2] leaves only the first and third toggles visible. Every entry
            // must be a valid index into lstTelService.
            lstTelService[i].SetActive(false);
        }

        if (ServerConfigs.TeleconService != null && ServerConfigs.TeleconService.telServiceIn != null && ServerConfigs.TeleconService.telServiceIn.Count > 0)
        {
            for (int i = 0; i < ServerConfigs.TeleconService.telServiceIn.Count; i++)
            {
                lstTelService[ServerConfigs.TeleconService.telServiceIn[i]].SetActive(true);
            }
        }
    }

    void InitCardRate()
    {
        if (ServerConfigs.TeleconService != null && ServerConfigs.TeleconService.telPriceIn != null && ServerConfigs.TeleconService.telPriceIn.Count > 0)
        {
            for (int i = 0; i < ServerConfigs.TeleconService.telPriceIn.Count; i++)
            {                
                // Spawns one pooled rate row per server price. The second column is the price
                // times telPriceInMultiply, truncated to long: 100000 × 1.2 gives 120000.
                Transform trans = PoolManager.Pools["CardRate"].Spawn("CardRate", contentExchange);
                var cardRate = trans.GetComponent<CardRate>();
                if (cardRate != null)
                    cardRate.Setup(i, StringClass.FormatFormMoney(ServerConfigs.TeleconService.telPriceIn[i]), StringClass.FormatFormMoney((long)(ServerConfigs.TeleconService.telPriceIn[i] * ServerConfigs.TeleconService.telPriceInMultiply)));
                // Keeps the rows in the same order as telPriceIn under contentExchange.
                trans.SetAsLastSibling();

                // lstTelPrice must have at least as many entries as telPriceIn. Buttons beyond
                // that count are hidden by the next loop.
                lstTelPrice[i].transform.parent.gameObject.SetActive(true);
                lstTelPrice[i].text = StringClass.FormatFormMoney(ServerConfigs.TeleconService.telPriceIn[i]);
            }

            for (int i = ServerConfigs.TeleconService.telPriceIn.Count; i < lstTelPrice.Count; i++)
            {
                lstTelPrice[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        txtTel.text = "Nhà mạng";
        txtPrice.text = "Mệnh giá";

        // Clearing here means a choice made on an earlier visit never carries into the next
        // request.
        currentCode = -1;
        priceIndex = -1;
    }

    public void OnTelChanged(int index)
    {
        currentCode = index;
        // Any index outside 0 to 3 is still stored but leaves the label unchanged. Valid indexes
        // are 0 to 3, the range of cardType.
        switch (currentCode)
        {
            case 0:
                txtTel.text = "Thẻ Viettel";
                break;
            case 1:
                txtTel.text = "Thẻ Vinaphone";
                break;
            case 2:
                txtTel.text = "Thẻ Mobifone";
                break;
            case 3:
                txtTel.text = "Thẻ Gate";
                break;
        }
    }

    public void OnPriceChanged(int price)
    {
        priceIndex = price;

        // priceIndex indexes telPriceIn directly, so the button index must be within that list.
        txtPrice.text = StringClass.FormatFormMoney(ServerConfigs.TeleconService.telPriceIn[priceIndex]);
    }

    public void OnBtnAcceptClicked()
    {
        if (currentCode == -1)
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", "Vui lòng chọn nhà mạng");
            return;
        }

        if (priceIndex == -1)
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", "Vui lòng chọn mệnh giá thẻ");
            return;
        }

        // The loading indicator stays up until OnTraResponse hides it.
        DialogManager.ShowLoading(true);

        traCadApi.sendRequest(ClientConfigs.User.userId, tbCardNumber.text, tbCardSeri.text, cardType[currentCode], ServerConfigs.TeleconService.telPriceIn[priceIndex]);
    }

    void OnTraResponse(TRA_Response response)
    {
        DialogManager.ShowLoading(false);

        Debug.LogError("TRA thành công, price: " + response.price);

        // The purchase is reported to the Facebook SDK only when the price is positive and the SDK
        // is initialized.
        if (response.price > 0 && FB.IsInitialized)
            FB.LogPurchase(response.price, "VND");

        ClientConfigs.User.money = response.totalKim;
        ClientConfigs.User.money_k = response.totalKimK;

        if (ClientConfigs.User.vip != response.vip)
        {
            ClientConfigs.User.vip = response.vip;
            Broadcast.UpdateUserVip(ClientConfigs.User.vip);
        }

        ClientConfigs.User.level = response.level;

        // With both kimBonus and kimkhoaBonus positive, one bonus clause lists Ring and then Xu.
        // With only kimkhoaBonus positive, the clause names Xu alone. With neither, the message
        // has only the received amount.
        string msg = "Nạp thành công, đại gia được nhận " + StringClass.FormatFormMoney(response.kimReceive) + " Ring";
        if (response.kimBonus > 0)
        {
            msg += " và được tặng " + StringClass.FormatFormMoney(response.kimBonus) + " Ring";
            if (response.kimkhoaBonus > 0)
                msg += ", " + StringClass.FormatFormMoney(response.kimkhoaBonus) + " Xu";
        }
        else if (response.kimkhoaBonus > 0)
        {
            msg += " và được tặng " + StringClass.FormatFormMoney(response.kimkhoaBonus) + " Xu";
        }

        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thành công", msg);
        // The totals are broadcast by money type so other views can refresh, REAL for totalKim and
        // EXP for totalKimK.
        Broadcast.UpdateUserMoney(response.totalKim, (int)MoneyType.REAL);
        Broadcast.UpdateUserMoney(response.totalKimK, (int)MoneyType.EXP);
        Broadcast.UpdateUserVip(response.vip);
    }

}
