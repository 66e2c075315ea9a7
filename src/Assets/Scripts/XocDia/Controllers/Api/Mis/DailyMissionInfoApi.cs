/*
 * Sends the "mis" command 2 with the user id from input[0] and receives a
 * DailyMissionInfoResponse.
 */
using Assets.Scripts.XocDia.Controllers.Api.Mis;
using Assets.Scripts.XocDia.Network.MIS;
using Assets.Scripts.XocDia.Views;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using Assets.Scripts.Core;
using UnityEngine;
using DG.Tweening;

namespace Assets.Scripts.XocDia.Controllers.Api.Mis
{
    public class DailyMissionInfoApi : ApiBaseController<DailyMissionInfoRequest, DailyMissionInfoResponse>
    {
        public DailyMissionInfoApi() : base("mis", 2)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(DailyMissionInfoRequest infoRequest, object[] input)
        {
            // LifeMissionApi sends the same DailyMissionInfoRequest type for command 3. input[0]
            // must be a string or null.
            infoRequest.userId = (string)input[0];
        }
    }
}
