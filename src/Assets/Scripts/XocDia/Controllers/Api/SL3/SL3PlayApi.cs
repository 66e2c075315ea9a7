/*
 * Plays a round with the "sl3" command 1, sending the chosen lines, room id and one-line price.
 * Errors go only to handlerError when it is set and skip the base handling, so with no handler
 * this method does nothing with an error.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.SL3;
using Assets.Scripts.XocDia.Network.SL3_;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.SL3
{
    public class SL3PlayApi : ApiBaseController<SL3_1_Request, SL3_1_Response>
    {
        public SL3PlayApi() : base("sl3", 1)
        {
        }

        internal override void addParameterForRequest(SL3_1_Request requestBase, object[] input)
        {
            // input[0] must be a List<int>. roomId is sent as a string here, taken from input[1]
            // through ToString.
            requestBase.lines = (List<int>)input[0];
            requestBase.roomId = input[1].ToString();
            requestBase.oneLinePrice = int.Parse(input[2].ToString());
        }

        internal override void OnDestroy()
        {
        }

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (handlerError != null)
            {
                this.handlerError(errorMessage);
            }
        }
    }
}
