/*
 * Sends the "lgi" command 4 with the device info string from input[0] and receives a User. On
 * success it runs the base handling first. It then records a login success with FabricLog, calls
 * ActiveObject.UpdateState(true), records the current Unix time as a session, and broadcasts a
 * user info update. On error it runs the base handling, then records a login failure.
 */
using System;
using Assets.Scripts.XocDia.Network.LGI;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.XocDia.Controllers.Api.LGI
{
    /// <summary>
    /// Api dang nhap game
    /// </summary>
    public class FastLoginApi : ApiBaseController<LGI4_Request, User>
    {
        public FastLoginApi() : base("lgi", 4)
        {

        }

        internal override void addParameterForRequest(LGI4_Request requestBase, object[] input)
        {
            
            string deviceInfo = (String)input[0];
            requestBase.deviceInfo = deviceInfo;
        }

        internal override void OnDestroy()
        {
        }
        public override void HandleResponseMessage(User responseMessage)
        {
			base.HandleResponseMessage(responseMessage);
			// LoginApi passes 1 to the same tracker, and LoginTokenApi passes 2 to TrackLoginFail,
			// so each login path reports its own value.
			FabricLog.TrackLoginSuccess(0);
            ActiveObject.UpdateState(true);

			// This is whole seconds since the Unix epoch in UTC, and the cast drops fractions. For
			// example, a span of 1 day 12 hours gives 129600.
			TimeSpan timeSpan = DateTime.UtcNow - new DateTime(1970, 1, 1);
			long timeExpress = (long)timeSpan.TotalSeconds;
			FabricLog.TrackSession(timeExpress);

            Broadcast.UpdateUserInfo();
        }

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            base.HandleErrorMessage(errorMessage);
				FabricLog.TrackLoginFail(0);
        }
    }
}
