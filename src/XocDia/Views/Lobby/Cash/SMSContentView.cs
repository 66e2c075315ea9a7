/*
 * Loads the SMS top-up options from the server and lists them. Tapping one fills the shared SMS
 * popup on TopManager with that option and shows it. The list API is created once and reused.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.CRT;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using XocDia.Views.Lobby.Cash;

namespace XocDia.Views.Lobby.Cash
{
    public class SMSContentView : BaseCashInContentView<SmsType, SmsItemView>
    {
        private SmsListApi api;

        protected override void AwakeView()
        {
            base.AwakeView();
            itemClickCallback = OnItemClickCallback;
        }

        void OnItemClickCallback(SmsType obj, int index)
        {
            TopManager.Instance.SmsPopUp.Init(obj);
            TopManager.Instance.SmsPopUp.ShowDialog();
        }

        void initApi()
        {
            if (api == null)
            {
                api = new SmsListApi();
                api.attachViewBase(this);
                api.handler = OnSmsListResponse;
            }
        }

        void OnSmsListResponse(SmsConfig response)
        {
            // Only the smsType list from the config reply is shown, passed through the base
            // RemoveAll callback to OnResponse.
            RemoveAll(() => { OnResponse(response.smsType); });
        }

        public override void OnLoadData()
        {
            initApi();
            api.sendRequest();
        }
    }
}
