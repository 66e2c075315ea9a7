/*
 * Handles store purchases from buttons that index into ServerConfigs.IABList, which
 * CashInMainContent fills from the server's card list. A billing success waits in a coroutine for
 * a connection and a user, then sends the signed data and signature to the Android verification
 * API. The reply replaces cached balances, shows a summary popup, broadcasts the changes and
 * refreshes daily missions when they are visible. List items reuse SmsItemView and the shared SMS
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Network.CRT;
using Assets.Scripts.XocDia.Network.TRA;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using XocDia.Views.Lobby.Cash;

namespace XocDia.Views.Lobby.Cash
{
    public class VisaContentView : BaseCashInContentView<SmsType, SmsItemView>
    {
        private TRAAndroidApi traAndroidApi;
        private TRAIOSApi traIOSApi;

        protected override void AwakeView()
        {
            base.AwakeView();
            itemClickCallback = OnItemClickCallback;
            // Registers this view's callbacks with the billing plugin on wake, so PurchaseSuccess
            // here starts verification.
            BillingAndroid.OnCreate(new BillingEventImpl(PurchaseSuccess, PurchaseError, PurchaseDebug));
        }

        void OnItemClickCallback(SmsType obj, int index)
        {
            TopManager.Instance.SmsPopUp.Init(obj);
            TopManager.Instance.SmsPopUp.ShowDialog();
        }

        void initApi()
        {
            // Runs on each OnLoadData and builds new API objects every time. traAndroidApi is set
            // only after OnLoadData, which the purchase coroutine relies on.
            traAndroidApi = new TRAAndroidApi();
            traAndroidApi.attachViewBase(this);
            traAndroidApi.handler = OnTraResponse;
            traIOSApi = new TRAIOSApi();
            traIOSApi.attachViewBase(this);
            traIOSApi.handler = OnTraResponse;
        }

        public override void OnLoadData()
        {
            initApi();
        }

        void OnTraResponse(TRA_Response response)
        {
            DialogManager.ShowLoading(false, false);
            // Cached values are overwritten with the server's totals.
            ClientConfigs.User.money = response.totalKim;
            ClientConfigs.User.money_k = response.totalKimK;
            if (ClientConfigs.User.vip != response.vip)
            {
                ClientConfigs.User.vip = response.vip;
                Broadcast.UpdateUserVip(ClientConfigs.User.vip);
            }

            ClientConfigs.User.level = response.level;

            // The received amount comes first, then a Ring bonus when above 0, followed by ", N
            // Xu" when a Xu bonus exists too. A Xu bonus alone gets its own gift phrase.
            string msg = "Nạp thành công, đại gia được nhận " + StringClass.FormatFormMoney(response.kimReceive) +
                         " Ring";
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

        public void OnVisaClicked(int index)
        {
            // The index must fall within the list. With 3 products, index 2 proceeds and index 3
            // returns without purchasing; a null list also returns.
            if (ServerConfigs.IABList == null ||
                ServerConfigs.IABList.Count < index + 1)
            {
                return;
            }

            string productID = ServerConfigs.IABList[index].Id;
            Debug.Log("IAP productID: " + productID);
            
            BillingAndroid.PurchaseItem(productID);
        }

        void PurchaseError(string error)
        {
        }

        void PurchaseSuccess(string signedData, string signature)
        {
            LogManager.Log("PurchaseSuccess, signedData: " + signedData + ", signature: " + signature,
                LType.LogInfo);
            StartCoroutine(WaitingForConnectedAndroid(signedData, signature));
        }

        IEnumerator WaitingForConnectedAndroid(string signedData, string signature)
        {
            // Polls every 0.1 s until connected with a loaded user, then shows loading, which
            // OnTraResponse hides.
            while (NetworkProcessor.NetWorkState != NetWorkState.CONNECTED || ClientConfigs.User == null)
            {
                yield return new WaitForSeconds(.1f);
            }

            DialogManager.ShowLoading(true, false);
            traAndroidApi.sendRequest(ClientConfigs.User.userId, signedData, signature);
        }

        void PurchaseDebug(string log)
        {
            LogManager.Log("PurchaseDebug: " + log, LType.LogInfo);
        }
    }
}
