/*
 * Sends the "sl3" command 99 with the room id from input[0], which must be a boxed int. It
 * receives the SL3_0_Response type that SL3EnterApi also returns.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network.SL3_;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.SL3
{
    public class SL3ReconnectApi : ApiBaseController<SL3_99_Request, SL3_0_Response>
    {
        public SL3ReconnectApi() : base("sl3", 99)
        {
        }

        internal override void addParameterForRequest(SL3_99_Request requestBase, object[] input)
        {
            int roomId = (int)input[0];
            requestBase.roomId = roomId;
        }

        internal override void OnDestroy()
        {
        }
    }
}
