/*
 * Resumes a session by sending the "lgi" command 7 with the session id from input[0], and receives
 * a SessionReconnectEntity. Response and error handling are left to the base controller.
 */
using System;
using Assets.Scripts.XocDia.Network.LGI;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine.SceneManagement;
using Assets.Scripts.XocDia.Controllers.PushApi;

namespace Assets.Scripts.XocDia.Controllers.Api.LGI
{
    /// <summary>
    /// Api dang nhap game
    /// </summary>
    public class ReconnectApi : ApiBaseController<SessionRequest, SessionReconnectEntity>
    {
        public ReconnectApi() : base("lgi", 7)
        {
            
        }

        internal override void addParameterForRequest(SessionRequest request, object[] input)
        {
            // input[0] must be a string or null.
            request.sessionId = (String)input[0];
        }

        internal override void OnDestroy()
        {
        }
    }
}
