/*
 * Registers an account with the "lgi" command 2, sending the user name, password, captcha and
 * display name. On success it runs the base handling, records the registration with FabricLog and
 * broadcasts a user info update.
 */
using System;
using Assets.Scripts.XocDia.Network.LGI;
using Assets.Scripts.XocDia.Network;


namespace Assets.Scripts.XocDia.Controllers.Api.LGI
{
    /// <summary>
    /// Api dang ky tai khoan
    /// </summary>
    public class RegisterApi : ApiBaseController<LGI2_Request, OkResponse>
    {
        public RegisterApi() : base("lgi", 2)
        {

        }

        /// <summary>
        /// The handler name is PREFIX_METHOD_HANDLING followed by "OkResponse", the Name of the
        /// response type.
        /// </summary>
        protected override string GetMethodHandleName()
        {
            return PREFIX_METHOD_HANDLING + typeof(OkResponse).Name;
        }


        internal override void addParameterForRequest(LGI2_Request requestBase, object[] input)
        {
            // Four strings are required in this order. Fewer inputs throw
            // IndexOutOfRangeException.
            string username = (String)input[0];
            string password = (String)input[1];
            string captcha = (String)input[2];
            string displayName = (String)input[3];

            requestBase.userName = username;
            requestBase.userPassword = password;
            requestBase.captcha = captcha;
            requestBase.displayName = displayName;
        }

        internal override void OnDestroy()
        {
        }

        public override void HandleResponseMessage(OkResponse responseMessage)
        {
            base.HandleResponseMessage(responseMessage);
            FabricLog.TrackRegister();
            Broadcast.UpdateUserInfo();
        }
    }
}
