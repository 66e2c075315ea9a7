using UnityEngine;
using XocDia.Controllers.Business.Service.Api.ApiClients;
using XocDia.Controllers.Config;
using XocDia.Controllers.Core;
using XocDia.Controllers.Models.Entity;
using XocDia.Controllers.Models.ApiModel.Request;
using XocDia.Controllers.Models.ApiModel.Response;
using XocDia.Controllers.Services.Api;
using Assets.Scripts.XocDia.Controllers.Api.TOL;
using Assets.Scripts.XocDia.Controllers.PushApi;

namespace XocDia.Views.MiniGame
{
    public class TolView : ViewBase
    {
        TolApi tolApi;

        private void initApi()
        {
            // Created lazily and only once, so the handler is added a single time however often
            // the button is pressed.
            if (tolApi == null)
            {
                tolApi = new TolApi();
                tolApi.attackViewBase(this);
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
