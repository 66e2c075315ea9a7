/*
 * Sends the "mis" command 6 with a user id and a point value and receives a DailyMissionResponse.
 */
using Assets.Scripts.XocDia.Controllers.Api.Mis;
using Assets.Scripts.XocDia.Controllers564654.Api.Mis;
using Assets.Scripts.XocDia.Network.MIS;
using Assets.Scripts.XocDia.Views;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using Assets.Scripts.Core;
using UnityEngine;
using DG.Tweening;

namespace Assets.Scripts.XocDia.Controllers.Api.Mis
{
    public class DailyMissionApi : ApiBaseController<DaillyMissionRequest, DailyMissionResponse>
    {
        public DailyMissionApi() : base("mis", 6)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(DaillyMissionRequest infoRequest, object[] input)
        {
            // input[0] must be a string or null. input[1] must be a boxed int; a long or any other
            // numeric type throws on unboxing.
            infoRequest.userId = (string)input[0];
            infoRequest.point = (int)input[1];
        }
    }
}
