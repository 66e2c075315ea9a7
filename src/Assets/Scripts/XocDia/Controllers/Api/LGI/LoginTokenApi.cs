/*
 * Logs in with an access token by sending the "lgi" command 5 with a LoginTokenRequest filled from
 * the inputs, and receives a User. On success it runs the base handling, marks ActiveObject active
 * and broadcasts a user info update. Errors skip the base handling: they go only to handlerError
 * when it is set, and every error is recorded as a login failure.
 */
using System;
using Assets.Scripts.XocDia.Network.LGI;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;


namespace Assets.Scripts.XocDia.Controllers.Api.LGI
{
    /// <summary>
    /// Api dang nhap game
    /// </summary>
    public class LoginTokenApi : ApiBaseController<LoginTokenRequest, User>
    {
		public const string FACEBOOK = "facebook";
		public const string GOOGLE = "google";

        public LoginTokenApi() : base("lgi", 5)
        {

        }

        internal override void addParameterForRequest(LoginTokenRequest requestBase, object[] input)
        {
            requestBase.accessToken = (String)input[0];
			requestBase.channel = (string)input[1];
			// registerCode is optional. It is set only when a third input is given; otherwise it
			// keeps whatever the request already held.
			if (input.Length > 2) {
                requestBase.registerCode = (string)input[2];
            }
        }

        internal override void OnDestroy()
        {
        }

        public override void HandleResponseMessage(User responseMessage)
        {
            base.HandleResponseMessage(responseMessage);
            ActiveObject.UpdateState(true);

            Broadcast.UpdateUserInfo();
        }

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            // With no handlerError set, this method only records the failure and does nothing else
            // with the error.
            if (handlerError != null)
                this.handlerError(errorMessage);
			FabricLog.TrackLoginFail(2);
        }


        /// <summary>
        /// Returns the base controller's view field so code outside this class can reach it.
        /// </summary>
        public ViewBase GetView()
        {
            return view;
        }
    }
}
