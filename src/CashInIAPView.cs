/*
 * Runs the in-app purchase top-up screen. On each show it hides every product slot and asks the
 * server for card types, and the response fills the slots from the type-3 entries. A slot click
 * starts an Android billing purchase by product id. PurchaseSuccess then starts a coroutine that
 * waits for a live connection and a loaded user before sending the signed data and signature to
 * the server. OnTraResponse updates the cached user, broadcasts the new values and shows a summary
 * popup.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Controllers.Entity;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.TRA;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashInIAPView : ViewBase
{
    public List<GameObject> lstIAPObject;
    public List<Text> lstIAPReceive;
    public List<Text> lstIAPPrice;

    private CollectionCardTypeApi collectionCardTypeApi;
    private TRAAndroidApi traAndroidApi;
    private TRAIOSApi traIOSApi;

    string userId;

    /// <summary>
    /// Called from both Awake and OnEnable. The null checks make every call after the first a
    /// no-op, so each client and handler is set up only once.
    /// </summary>
    void InitApi()
    {
        if (collectionCardTypeApi == null)
        {
            collectionCardTypeApi = new CollectionCardTypeApi();
            collectionCardTypeApi.attachViewBase(this);
            collectionCardTypeApi.handler = OnCollectionCardTypeResponse;
        }

        if (traAndroidApi == null)
        {
            traAndroidApi = new TRAAndroidApi();
            traAndroidApi.attachViewBase(this);
            traAndroidApi.handler = OnTraResponse;
        }

        if (traIOSApi == null)
        {
            traIOSApi = new TRAIOSApi();
            traIOSApi.attachViewBase(this);
            traIOSApi.handler = OnTraResponse;
        }
    }

    void Awake()
    {
        InitApi();

        // The billing layer reports results through these three callbacks, not through a return
        // value from PurchaseItem.
        BillingAndroid.OnCreate(new BillingEventImpl(PurchaseSuccess, PurchaseError, PurchaseDebug));
    }

    void OnEnable()
    {
        // Hiding every slot first means only products from the latest card-type response are
        // shown.
        foreach (var item in lstIAPObject)
        {
            item.SetActive(false);
        }

        InitApi();
        // Slots stay hidden until OnCollectionCardTypeResponse arrives.
        collectionCardTypeApi.sendRequest();
    }

    void OnTraResponse(TRA_Response response)
    {
        DialogManager.ShowLoading(false);

        ClientConfigs.User.money = response.totalKim;
        ClientConfigs.User.money_k = response.totalKimK;

        if (ClientConfigs.User.vip != response.vip)
        {
            ClientConfigs.User.vip = response.vip;
            Broadcast.UpdateUserVip(ClientConfigs.User.vip);
        }

        ClientConfigs.User.level = response.level;

        if (response.price > 0)
            Facebook.Unity.FB.LogPurchase(response.price, "VND");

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
        Broadcast.UpdateUserMoney(response.totalKim, (int)MoneyType.REAL);
        Broadcast.UpdateUserMoney(response.totalKimK, (int)MoneyType.EXP);
        Broadcast.UpdateUserVip(response.vip);
    }

    void OnCollectionCardTypeResponse(List<CardType> response)
    {
        List<IAPProduct> IABList = new List<IAPProduct>();
        for (int i = 0; i < response.Count; i++)
        {
            // Only entries with type 3 become purchasable products. Other card types are ignored.
            if (response[i].type == 3)
            {
                IABList.Add(new IAPProduct()
                {
                    Id = response[i].productId,
                    Money = response[i].price,
                    Name = response[i].name,
                    Receive = response[i].kim
                });
            }
        }

        // An empty result keeps the previous ServerConfigs.IABList, so clicks still resolve
        // against the older list while the slots stay hidden.
        if (IABList.Count > 0)
        {
            ServerConfigs.IABList = IABList;
        }

        for (int i = 0; i < IABList.Count; i++)
        {
            // Products beyond the number of slots are not shown. lstIAPPrice and lstIAPReceive
            // must be at least as long as lstIAPObject.
            if (lstIAPObject.Count > i)
            {
                lstIAPObject[i].SetActive(true);
                lstIAPPrice[i].text = StringClass.FormatFormMoney(IABList[i].Money) + " VNĐ";
                lstIAPReceive[i].text = StringClass.FormatFormMoney(IABList[i].Receive);
            }
        }
    }

    public void OnBtnIAPClicked(int index)
    {
        // Ignores clicks on slots with no product: with 3 products, index 3 fails Count < index +
        // 1 and returns.
        if (ServerConfigs.IABList == null || ServerConfigs.IABList.Count < index + 1)
            return;
        if (!ServerConfigs.ActiveConfig.iap)
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thất bại", "Kênh nạp hiện đang bảo trì!");
            return;
        }
        string productId = ServerConfigs.IABList[index].Id;
        Debug.Log("IAP productID: " + productId);

        userId = ClientConfigs.User.userId;

        // The outcome arrives later through PurchaseSuccess or PurchaseError.
        BillingAndroid.PurchaseItem(productId);
    }

    private void PurchaseError(string error)
    {

    }

    private void PurchaseDebug(string log)
    {
        LogManager.Log("PurchaseDebug: " + log, LType.LogInfo);
    }

    private void PurchaseSuccess(string signedData, string signature)
    {
        LogManager.Log("PurchaseSuccess, signedData: " + signedData + ", signature: " + signature, LType.LogInfo);

        // A coroutine is used because the purchase can complete while the network is down or
        // before the user is loaded.
        StartCoroutine(WaitingForConnectedAndroid(signedData, signature));
    }

    IEnumerator WaitingForConnectedAndroid(string signedData, string signature)
    {
        // Polls every 0.1 seconds with no time limit. Deactivating this object stops the
        // coroutine.
        while (NetworkProcessor.NetWorkState != NetWorkState.CONNECTED || ClientConfigs.User == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        DialogManager.ShowLoading(true);
        // Reads the user id at send time, not the userId stored when the purchase started.
        traAndroidApi.sendRequest(ClientConfigs.User.userId, signedData, signature);
    }
}
