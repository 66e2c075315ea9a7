/*
 * Lifetime mission list: OnLoadData requests the user's missions, and the response clears the
 * current rows before binding the new ones. Each bound row gets OnConfirmMissionData as its claim
 * callback, which sends the mission id for confirmation. The confirm response shows the server
 * message and updates only the matching row's button instead of reloading the list. Both API
 * objects are created lazily on first use, so each handler is attached once.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Api.Mis;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class LifeMissionContentView : ContentLoaderBaseView<LifeMissionDataItem, LifeMissionItemView>
    {
        private LifeMissionApi api;
        private LifeMissionConfirmApi ConfirmApi;

        private void initApi()
        {
            if (api == null)
            {
                api = new LifeMissionApi();
                api.attachViewBase(this);
                api.handler += OnLifeMissionResponse;
            }
        }

        private void initConfirmApi()
        {
            if (ConfirmApi == null)
            {
                ConfirmApi = new LifeMissionConfirmApi();
                ConfirmApi.attachViewBase(this);
                ConfirmApi.handler += OnLifeMissionConfirmResponse;
            }
        }

        private void OnLifeMissionConfirmResponse(LifeMissionConfirmResponse response)
        {
            DialogManager.ShowNotification(response.message);
            var misstionId = response.id;

            LifeMissionItemView itemView = findDataItem(misstionId);
            if (itemView != null)
            {
                itemView.UpdateActive(response.active);
            }
        }

        /// <summary>
        /// Returns the first spawned row whose bound data has this id, or null when no row holds
        /// it, in which case the confirm response changes no row.
        /// </summary>
        private LifeMissionItemView findDataItem(int id)
        {
            foreach (Transform child in childs)
            {
                LifeMissionItemView script = child.gameObject.GetComponent<LifeMissionItemView>();
                if (script.getData() != null && script.getData().id == id)
                {
                    return script;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Set on every bind, so each row's claim button leads back to this view.
        /// </summary>
        protected override void OnBindChildView(Transform child, int index, LifeMissionDataItem data, LifeMissionItemView script)
        {
            base.OnBindChildView(child, index, data, script);
            script.callback = OnConfirmMissionData;
        }

        private void OnConfirmMissionData(LifeMissionDataItem arg0)
        {
            initConfirmApi();
            ConfirmApi.sendRequest(ClientConfigs.User.userId, arg0.id);
        }

        private void OnLifeMissionResponse(List<LifeMissionDataItem> response)
        {
            RemoveAll(() => OnResponse(response));
        }

        public override void OnLoadData()
        {
            initApi();
            api.sendRequest(ClientConfigs.User.userId);
        }
    }
}
