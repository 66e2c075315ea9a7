/*
 * Confirms one LifeMission entry with the "mis" command 5. The request carries the user id and the
 * entry id. The response returns a message, the id and an active flag, all as public fields.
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
    public class LifeMissionConfirmApi : ApiBaseController<LifeMissionConfirmRequest, LifeMissionConfirmResponse> {
        public LifeMissionConfirmApi() : base("mis", 5) {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(LifeMissionConfirmRequest request, object[] input)
        {
            // input[0] must be a string or null, and input[1] must be a boxed int.
            request.userId = (string)input[0];
            request.id = (int)input[1];
        }
    }

    public class LifeMissionConfirmResponse
    { 
        public string message;
        public int id;
        public bool active;
    }

    public class LifeMissionConfirmRequest : RequestBase
    {
        public int id;
        public string userId;
    }
}
