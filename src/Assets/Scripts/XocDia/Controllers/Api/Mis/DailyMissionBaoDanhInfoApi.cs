/*
 * Fetches a DailyBaoDanhMission with the "mis" command 0, reusing DailyBaoDanhMissionRequest with
 * the user id from input[0]. The reply is the mission itself, without the message wrapper that
 * command 1 uses.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.Mis
{
    public class DailyMissionBaoDanhInfoApi : ApiBaseController<DailyBaoDanhMissionRequest, DailyBaoDanhMission>
    {
        public DailyMissionBaoDanhInfoApi() : base("mis", 0)
        {
        }

        internal override void addParameterForRequest(DailyBaoDanhMissionRequest request, object[] input)
        {
            request.userId = (string)input[0];
        }

        internal override void OnDestroy()
        {
        }
    }
}
