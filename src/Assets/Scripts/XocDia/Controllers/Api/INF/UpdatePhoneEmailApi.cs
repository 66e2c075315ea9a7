/*
 * Sends the "inf" command 6 with a user id and phone and expects an OkResponse. Both values are
 * copied from a caller-built INF6_Request. Errors go to a caller-set handlerError in place of the
 * base handling.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.INF;
using Assets.Scripts.XocDia.Network;

namespace Assets.Scripts.XocDia.Controllers.Api.INF
{
    /// <summary>
    /// Api update imformation
    /// </summary>
    public class UpdatePhoneEmailApi : ApiBaseController<INF6_Request, OkResponse>
    {
        public UpdatePhoneEmailApi() : base("inf", 6)
        {
        }
        /// <summary>
        /// Errors go to handlerError when one is set; otherwise the base handling is called.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (handlerError != null)
                this.handlerError(errorMessage);
            else
                base.HandleErrorMessage(errorMessage);

        }
        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(INF6_Request request, object[] input)
        {
            // input[0] must be an INF6_Request. Any other type throws on the cast. A null input[0]
            // passes the cast but throws NullReferenceException on the next line.
            INF6_Request requestBase = (INF6_Request)input[0];
            // Only non-empty values are copied. A null or empty userId or phone leaves the
            // matching field of request untouched.
            if (!String.IsNullOrEmpty(requestBase.userId))
            {
                request.userId = requestBase.userId;
            }
            if (!String.IsNullOrEmpty(requestBase.phone))
            {
                request.phone = requestBase.phone;
            }

        }
    }
}
