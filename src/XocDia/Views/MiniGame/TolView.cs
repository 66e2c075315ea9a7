/*
 * A button handler that creates a TolApi on the first click, subscribes a response handler and
 * sends a request with room id 696969.
 */
using UnityEngine;
using Assets.Scripts.XocDia.Controllers.Api.TOL;
using Assets.Scripts.XocDia.Controllers.PushApi;

namespace XocDia.Views.MiniGame
{
    public class TolView : ViewBase
    {
        TolApi tolApi;

        private void initApi()
        {
            // The null check stops the handler from being added again on later clicks.
            if (tolApi == null)
            {
                tolApi = new TolApi();
                tolApi.attachViewBase(this);
                tolApi.handler += OnTolResponse;
            }
        }

        public void OnBtnClick()
        {
            initApi();
            tolApi.sendRequest(696969);
        }

        private void OnTolResponse(TolResponse response)
        {

        }
    }
}
