/*
 * Lists the cash-in methods fetched from the server and routes each choice. Card entries open an
 * input tab, type 2 opens another tab, and store products go to Android billing. A billing success
 * waits in a coroutine until the network is connected and a user is loaded, then goes to the
 * server for verification. The server's reply replaces the cached user values, shows a summary
 * popup and broadcasts the new balances. The list reply also refreshes ServerConfigs.IABList with
 * the store products it contains.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Controllers.Entity;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.TRA;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using UnityEngine;
using UnityEngine.UI;
using XocDia.Views.Lobby.Cash;

namespace Assets.Scripts.XocDia.Views.Lobby.Cash
{
    public class CashInMainContent : BaseCashInContentView<CardType, CardTypeView>
    {
        public TabButtonManager tabManager;
        private CollectionCardTypeApi api;
        private TRAAndroidApi traAndroidApi;
        private TRAIOSApi traIOSApi;

        protected override void AwakeView()
        {
            base.AwakeView();
            itemClickCallback = OnItemClickCallback;
            // Registers this view's callbacks with the billing plugin; PurchaseSuccess starts the
            // verification flow below.
            BillingAndroid.OnCreate(new BillingEventImpl(PurchaseSuccess, PurchaseError, PurchaseDebug));
            traAndroidApi = new TRAAndroidApi();
            traAndroidApi.attachViewBase(this);
            // Both platform APIs share one reply handler, so the user update and popup logic is
            // the same on Android and iOS.
            traAndroidApi.handler = OnTraResponse;
            traIOSApi = new TRAIOSApi();
            traIOSApi.attachViewBase(this);
            traIOSApi.handler = OnTraResponse;
        }

        void OnItemClickCallback(CardType obj, int index)
        {
            // Type 0 shows tab 4 and hands the chosen card to its CashInInputContentView, which
            // needs it before sending requests. Type 2 only switches to tab 5, type 3 starts a
            // store purchase, and any other type does nothing.
            if (obj.type == 0)
            {
                ViewBase viewBase = tabManager.ShowContent(4);
                CashInInputContentView input = viewBase.gameObject.GetComponent<CashInInputContentView>();
                input.bind(obj, index);
            }
            else if (obj.type == 2)
            {
                ViewBase viewBase = tabManager.ShowContent(5);
            }
            else if (obj.type == 3) //Visa
            {
                OnVisaPurchase(obj.productId);
            }
        }

        public void OnVisaPurchase(string productID)
        {
            BillingAndroid.PurchaseItem(productID);
        }

        /// <summary>
        /// Shows loading, waits one second, then polls every 0.1 s until connected with a user
        /// before sending the signed data to the iOS API.
        /// </summary>
        IEnumerator WaitingForConnectedIOS(string signedData)
        {
            DialogManager.ShowLoading(true, false);
            yield return new WaitForSeconds(1f);

            Debug.Log("WaitingForConnectedIOS, NetworkProcessor.NetWorkState: " + NetworkProcessor.NetWorkState +
                      ", User: " + (ClientConfigs.User == null));
            while (NetworkProcessor.NetWorkState != NetWorkState.CONNECTED ||
                   ClientConfigs.User == null)
            {
                yield return new WaitForSeconds(.1f);
            }

            Debug.Log("Send  traIOSApi: " + signedData);
            traIOSApi.sendRequest(ClientConfigs.User.userId, signedData);
        }

        void PurchaseError(string error)
        {
        }

        void PurchaseSuccess(string signedData, string signature)
        {
            LogManager.Log("PurchaseSuccess, signedData: " + signedData + ", signature: " + signature,
                LType.LogInfo);
            // The purchase can finish before the connection or login is ready, so the send is
            // deferred to a coroutine.
            StartCoroutine(WaitingForConnectedAndroid(signedData, signature));
        }

        IEnumerator WaitingForConnectedAndroid(string signedData, string signature)
        {
            // The user check keeps the request from reading userId on a null user.
            while (NetworkProcessor.NetWorkState != NetWorkState.CONNECTED || ClientConfigs.User == null)
            {
                yield return new WaitForSeconds(.1f);
            }

            // Loading stays up until OnTraResponse hides it.
            DialogManager.ShowLoading(true, false);
            traAndroidApi.sendRequest(ClientConfigs.User.userId, signedData, signature);
        }

        void PurchaseDebug(string log)
        {
            LogManager.Log("PurchaseDebug: " + log, LType.LogInfo);
        }

        void OnTraResponse(TRA_Response response)
        {
            DialogManager.ShowLoading(false, false);
            // Server totals replace the cached balances rather than adding to them.
            ClientConfigs.User.money = response.totalKim;
            ClientConfigs.User.money_k = response.totalKimK;

            ClientConfigs.User.vip = response.vip;
            ClientConfigs.User.level = response.level;

            string msg = "Nạp thành công, đại gia được nhận " + StringClass.FormatFormMoney(response.kimReceive) +
                         " Ring";
            // With kimBonus 500 and kimkhoaBonus 200 the message adds the Ring bonus, then ", 200
            // Xu". With only kimkhoaBonus it adds the gift phrase with the Xu amount alone. With
            // neither, only the received amount is shown.
            if (response.kimBonus > 0)
            {
                msg += " và được tặng " + StringClass.FormatFormMoney(response.kimBonus) + " Ring";
                if (response.kimkhoaBonus > 0)
                {
                    msg += ", " + StringClass.FormatFormMoney(response.kimkhoaBonus) + " Xu";
                }
            }
            else if (response.kimkhoaBonus > 0)
            {
                msg += " và được tặng " + StringClass.FormatFormMoney(response.kimkhoaBonus) + " Xu";
            }

            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thành công", msg, null, null, null, null);
            // Money type 0 is the main balance and 1 the second one, matching how
            // CashInContentView.UpdateMoney picks its text field.
            Broadcast.UpdateUserMoney(response.totalKim, 0);
            Broadcast.UpdateUserMoney(response.totalKimK, 1);
            Broadcast.UpdateUserVip(response.vip);
            // Daily mission progress refreshes only when that view exists and is active.
            if (MissionDailyContentView.Instance != null &&
                MissionDailyContentView.Instance.gameObject.activeSelf)
            {
                MissionDailyContentView.Instance.UpdateDailyCashIn();
            }
        }

        void initApi()
        {
            if (api == null)
            {
                api = new CollectionCardTypeApi();
                api.attachViewBase(this);
                api.handler += OnApiResponse;
            }
        }

        protected override void OnBindChildView(Transform child, int index, CardType data, CardTypeView script)
        {
            script.bindData(data, index);
        }

        void OnApiResponse(List<CardType> response)
        {
            // Store products (type 3) are collected before filtering. IABList is replaced only
            // when at least one is found, so a reply without them keeps the previous list.
            List<IAPProduct> tempList = new List<IAPProduct>();
            for (int i = 0; i < response.Count; i++)
            {
                if (response[i].type == 3)
                {
                    tempList.Add(new IAPProduct()
                    {
                        Id = response[i].productId,
                        Money = response[i].price,
                        Name = response[i].name
                    });
                }
            }

            if (tempList.Count > 0)
            {
                ServerConfigs.IABList = tempList;
            }
            
            // Filtering mutates the reply in place. Type 1 is always dropped, and types 0 and 2
            // are dropped unless none_iap is set: types [0,1,2,3] become [3] or [0,2,3].
            response.RemoveAll(x => x.type == 1);

            if (!ServerConfigs.ActiveConfig.none_iap)
            {
                response.RemoveAll(x => x.type == 0);
                response.RemoveAll(x => x.type == 2);
            }
            // The filtered list goes through the base view's RemoveAll, whose callback passes it
            // to OnResponse.
            RemoveAll(() => { OnResponse(response); });
        }

        public override void OnLoadData()
        {
            // The list API is created once and reused on later loads.
            initApi();
            api.sendRequest();
        }
    }
}
