/*
 * Sends the "lgi" command 0 with a user name and password and receives a User. On success the base
 * handling runs before the login-success and session tracking and the user info broadcast. On
 * error the base handling runs first, then a failed login is recorded with FabricLog.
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
    public class LoginApi : ApiBaseController<LGI0_Request, User>
    {
        public LoginApi() : base("lgi", 0)
        {

        }

        internal override void addParameterForRequest(LGI0_Request requestBase, object[] input) 
        {
            // input needs at least two strings: the user name at index 0 and the password at index
            // 1. A shorter array throws IndexOutOfRangeException.
            string userName = (String)input[0];
            string password = (String)input[1];
            requestBase.userName = userName;
            requestBase.userPassword = password;
        }

        internal override void OnDestroy()
        {
        }

        public override void HandleResponseMessage(User responseMessage)
        {
            base.HandleResponseMessage(responseMessage);

            FabricLog.TrackLoginSuccess(1);

			// Unix time in whole seconds, truncated by the cast, is passed to TrackSession.
			TimeSpan timeSpan = DateTime.UtcNow - new DateTime(1970, 1, 1);
			long timeExpress = (long)timeSpan.TotalSeconds;
			FabricLog.TrackSession(timeExpress);

            Broadcast.UpdateUserInfo();
        }

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            base.HandleErrorMessage(errorMessage);
            FabricLog.TrackLoginFail(1);
        }
    }
}
