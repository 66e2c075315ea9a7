/*
 * Sends the "inf" command 7 with a user id and OTP. Both values are copied from an INF7_Request
 * that the caller builds and passes as the first input.
 */
using System;
using UnityEngine;
using Assets.Scripts.XocDia.Network.INF;

namespace Assets.Scripts.XocDia.Controllers.Api.INF
{
    /// <summary>
    /// Api update imformation
    /// </summary>
    public class UpdateOTPApi : ApiBaseController<INF7_Request, INF7_Response>
    {
        public UpdateOTPApi() : base("inf", 7)
        {
        } 
        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(INF7_Request request, object[] input)
        {
            INF7_Request requestBase = (INF7_Request)input[0];
            // A null or empty userId or otp is skipped. The matching field of request then keeps
            // the value it already had and is not overwritten with an empty one.
            if (!String.IsNullOrEmpty(requestBase.userId))
            {
                request.userId = requestBase.userId;
            }
            if (!String.IsNullOrEmpty(requestBase.otp))
            {
                request.otp = requestBase.otp;
            }

        }
    }
}
