/*
 * Defines the request, controller and response for the "mis" command 1. The request carries only a
 * user id, and the response wraps a DailyBaoDanhMission together with a message string.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.Mis
{
    /// <summary>
    /// DailyMissionBaoDanhInfoApi sends this same user-id-only body.
    /// </summary>
    public class DailyBaoDanhMissionRequest : RequestBase
    {
        public string userId { get; set; }
    }

    public class DailyMissionBaoDanhApi : ApiBaseController<DailyBaoDanhMissionRequest, DailyMissionBaoDanhResponse>
    {
        public DailyMissionBaoDanhApi() : base("mis", 1)
        {
        }

        internal override void addParameterForRequest(DailyBaoDanhMissionRequest request, object[] input)
        {
            // input[0] must be a string or null.
            request.userId = (string)input[0];
        }

        internal override void OnDestroy()
        {
        }
    }

    public class DailyMissionBaoDanhResponse
    {
        public DailyBaoDanhMission info;

        public string message { get; set; }
    }
}
