/*
 * Shows the VIP level list loaded from the server and lets each item request its reward. Both APIs
 * are created lazily on first use and then reused. Every bound item gets OnBtnItemClick as its
 * action, which sends that item's vip id to the receive API.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine;
using UnityEngine.UI;
using XocDia.Views.Lobby.Cash;

namespace Assets.Scripts.XocDia.Views.Lobby.Cash
{
    public class VipGroupView : BaseCashInContentView<Vip, VipItemView>
    {
        private VipApi api;

        void initApi()
        {
            if (api == null)
            {
                api = new VipApi();
                api.attachViewBase(this);
                api.handler = OnVipResponse;
            }
        }

        private VipReceiveApi receivedApi;

        void initReceiveApi()
        {
            if (receivedApi == null)
            {
                receivedApi = new VipReceiveApi();
                receivedApi.attachViewBase(this);
                receivedApi.handler = OnVipReceiveResponse;
            }
        }

        void OnVipReceiveResponse(VipReceiveResponse response)
        {
        }

        protected override void OnBindChildView(Transform child, int i, Vip data, VipItemView script)
        {
            base.OnBindChildView(child, i, data, script);
            // Set after the base bind so the item's button reaches this view's receive request.
            script.action = OnBtnItemClick;
        }

        void OnBtnItemClick(Vip vip)
        {
            initReceiveApi();
            receivedApi.sendRequest(vip.id);
        }

        void OnVipResponse(List<Vip> response)
        {
            // The list goes through the base view's RemoveAll callback to OnResponse.
            RemoveAll(() => { OnResponse(response); });
        }

        public override void OnLoadData()
        {
            initApi();
            api.sendRequest();
        }
    }
}
