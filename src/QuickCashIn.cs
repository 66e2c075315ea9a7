/*
 * Runs a quick top-up popup offering SMS, in-app purchase and scratch-card payments and reports
 * the credited amount. Each time it is enabled, it refreshes the balance labels, clears the card
 * inputs, despawns old pooled items and requests the card list. The card-list response then spawns
 * the payment items. Card, Android and iOS top-up APIs all share OnTraResponse, which writes the
 * new balances and VIP level to ClientConfigs.User, broadcasts them and shows a success dialog.
 * Android purchases arrive through the billing callbacks registered in AwakeView and are sent on
 * once the connection is up.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using Assets.Scripts.XocDia.Network.TRA;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuickCashIn : UIPopUp
{
    public Text lbKim;
    public Text lbKimKhoa;

    public Text cadTypeText;
    public UIPopUp cadView;

    public InputField serial, pin;
    public Transform content;

    private CollectionCardTypeApi getListCardapi;
    private TRACadApi traCadApi;


    private TRAAndroidApi traAndroidApi;
    private TRAIOSApi traIOSApi;

    private int currentCode;
    /// <summary>
    /// Indexed by currentCode, so codes given to OnCadClicked must lie in 0..4 for OnNapCadClicked
    /// to find a card type.
    /// </summary>
    private string[] cardType = new string[] { "viettel", "mobifone", "vinaphone", "gate", "vcoin" };

    protected override void AwakeView()
    {
        base.AwakeView();

        // Of the three billing callbacks, only PurchaseSuccess sends anything to the server.
        BillingAndroid.OnCreate(new BillingEventImpl(PurchaseSuccess, PurchaseError, PurchaseDebug));

        this.traCadApi = new TRACadApi();
        this.traCadApi.attachViewBase(this);
        this.traCadApi.handler = new ResponseDelegate.OnResponse<TRA_Response>(OnTraResponse);

        this.traAndroidApi = new TRAAndroidApi();
        this.traAndroidApi.attachViewBase(this);
        this.traAndroidApi.handler = new ResponseDelegate.OnResponse<TRA_Response>(OnTraResponse);

        this.traIOSApi = new TRAIOSApi();
        this.traIOSApi.attachViewBase(this);
        this.traIOSApi.handler = new ResponseDelegate.OnResponse<TRA_Response>(OnTraResponse);

        this.getListCardapi = new CollectionCardTypeApi();
        this.getListCardapi.attachViewBase(this);
        this.getListCardapi.handler = new ResponseDelegate.OnResponse<List<CardType>>(ListCardResponse);

        Broadcast.RegisterUpdateMoney(gameObject, UpdateUserMoney);
    }
    private void ListCardResponse(List<CardType> response)
    {
        // count numbers only type-3 entries, so each item's index equals its product's position in
        // templist and later in ServerConfigs.IABList, which OnVisClicked relies on.
        int count = 0;
        List<IAPProduct> templist = new List<IAPProduct>();
        for (int i = 0; i < response.Count; i++)
        {
            // Type 2 becomes two SMS items, for 20000 and 100000, only when none_iap is on, and
            // the amount is passed where a visa item passes its index. Any other entry spawns
            // nothing.
            if (response[i].type == 2 && ServerConfigs.ActiveConfig.none_iap)
            {
                InitSMSItem(response[i], 20000);
                InitSMSItem(response[i], 100000);
            }
            else if (response[i].type == 3)
            {
                templist.Add(new IAPProduct() { Id = response[i].productId, Money = response[i].price, Name = response[i].name });
                InitVisaItem(response[i], count);
                count++;
            }
        }
        // The product list is replaced only when at least one type-3 entry arrived, so a response
        // without one keeps the previous list.
        if(templist.Count > 0)
            ServerConfigs.IABList = templist;
    }

    private void InitSMSItem(CardType data, int money)
    {
        // Items come from the QuickCashIn pool and are appended in response order; OnEnable
        // despawns them all before the next request.
        Transform item = PoolManager.Pools["QuickCashIn"].Spawn("QuickCashInItem", content);
        item.transform.SetAsLastSibling();
        QuickCashInItem itemCash = item.GetComponent<QuickCashInItem>();
        itemCash.Setup(data, money, OnSMClicked);
    }

    private void InitVisaItem(CardType data, int index)
    {
        Transform item = PoolManager.Pools["QuickCashIn"].Spawn("QuickCashInItem", content);
        item.transform.SetAsLastSibling();
        QuickCashInItem itemCash = item.GetComponent<QuickCashInItem>();
        itemCash.Setup(data, index, OnVisClicked);
    }

    private void UpdateUserMoney(long kim, int kimType)
    {
        // kimType 0 updates lbKim and 1 updates lbKimKhoa; other values change nothing.
        if (kimType == 0)
        {
            lbKim.text = StringClass.FormatFormMoney(kim);
        }

        if (kimType == 1)
        {
            lbKimKhoa.text = StringClass.FormatFormMoney(kim);
        }
    }

    private void OnTraResponse(TRA_Response response)
    {
        // Hides the loading indicator that WaitingForConnectedAndroid shows before its request.
        DialogManager.ShowLoading(false);
        ClientConfigs.User.money = response.totalKim;
        ClientConfigs.User.money_k = response.totalKimK;
        if (ClientConfigs.User.vip != response.vip)
        {
            ClientConfigs.User.vip = response.vip;
            Broadcast.UpdateUserVip(ClientConfigs.User.vip);
        }
        ClientConfigs.User.level = response.level;

        string message = "Nạp thành công, đại gia được nhận " + StringClass.FormatFormMoney(response.kimReceive) + " Ring";
        // With both bonuses, the Ring bonus is added, then ", " and the Xu bonus. With only a Xu
        // bonus, it is joined by the same phrase used for the Ring bonus.
        if (response.kimBonus > 0)
        {
            message += " và được tặng " + StringClass.FormatFormMoney(response.kimBonus) + " Ring";
            if (response.kimkhoaBonus > 0)
            {
                message += ", " + StringClass.FormatFormMoney(response.kimkhoaBonus) + " Xu";
            }
        }
        else if (response.kimkhoaBonus > 0)
        {
            message += " và được tặng " + StringClass.FormatFormMoney(response.kimkhoaBonus) + " Xu";
        }
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thành công", message, null, null);
        Broadcast.UpdateUserMoney(response.totalKim, 0);
        Broadcast.UpdateUserMoney(response.totalKimK, 1);
        Broadcast.UpdateUserVip(response.vip);
        if (MissionDailyContentView.Instance != null && MissionDailyContentView.Instance.gameObject.activeSelf)
        {
            MissionDailyContentView.Instance.UpdateDailyCashIn();
        }
    }

    #region COMPONENTS_BUTTON
    public void OnSMClicked(int money)
    {
        Debug.LogError("OnSMClicked " + money);
        TopManager.Instance.SmsPopUp.Init(money);
        TopManager.Instance.SmsPopUp.ShowDialog();
    }

    public void OnVisClicked(int index)
    {
        // Rejects an index past the end of the list: with two products, index 2 is refused because
        // Count 2 is less than 3.
        if (ServerConfigs.IABList == null || ServerConfigs.IABList.Count < index+1)
            return;
        var productID = ServerConfigs.IABList[index].Id;
        Debug.Log("IAP productID: " + productID);
        BillingAndroid.PurchaseItem(productID);
    }

    public void OnCadClicked(int code)
    {
        currentCode = code;
        cadTypeText.text = ServerConfigs.ListCadType[code];
        cadView.ShowDialog();
    }

    public void OnNapCadClicked()
    {
        // Arguments go in the order user id, pin, serial, card type name, then 0.
        this.traCadApi.sendRequest(new object[] { ClientConfigs.User.userId, this.pin.text, this.serial.text, this.cardType[this.currentCode], 0 });
    }
    #endregion

    private void OnEnable()
    {
        UpdateUserMoney(ClientConfigs.User.money, 0);
        UpdateUserMoney(ClientConfigs.User.money_k, 1);
        serial.text = string.Empty;
        pin.text = string.Empty;
        PoolManager.Pools["QuickCashIn"].DespawnAll();
        this.getListCardapi.sendRequest();
    }

    //ANDROID
    private void PurchaseError(string error)
    {
    }
    private void PurchaseSuccess(string signedData, string signature)
    {
        LogManager.Log("PurchaseSuccess", LType.LogInfo);
        this.StartCoroutine(WaitingForConnectedAndroid(signedData, signature));
    }

    IEnumerator WaitingForConnectedAndroid(string signedData, string signature)
    {
        // Polls every 0.1 seconds until the connection is up and a user is logged in, so a
        // purchase that finishes during a reconnect is still sent.
        while (NetworkProcessor.NetWorkState != NetWorkState.CONNECTED || ClientConfigs.User == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        DialogManager.ShowLoading(true);
        traAndroidApi.sendRequest(new object[] { ClientConfigs.User.userId, signedData, signature });
    }



    private void PurchaseDebug(string log)
    {
        LogManager.Log("PurchaseDebug: " + log, LType.LogInfo);
    }
}
