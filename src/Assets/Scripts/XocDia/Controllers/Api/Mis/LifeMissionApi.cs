/*
 * Fetches a collection of LifeMissionDataItem through CollectionApiBase with the "mis" command 3.
 * It sends the user id from input[0] in a DailyMissionInfoRequest. Response and error handling
 * come from the base class.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.Mis;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.MIS;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.Mis
{
    public class LifeMissionApi : CollectionApiBase<DailyMissionInfoRequest, LifeMissionDataItem> {
        public LifeMissionApi() : base("mis", 3) {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(DailyMissionInfoRequest infoRequest, object[] input)
        {
            infoRequest.userId = (string)input[0];
        }
    }
}
