/*
 * Sends the "pkj" command 99 with a room id and receives the same PKJ0_Response type as
 * PKJEnterApi.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.PKJ;
using Assets.Scripts.XocDia.Network.PKJ;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.PKJ
{
    public class PKJReconnectApi : ApiBaseController<PKJ99_Request, PKJ0_Response>
    {
        public PKJReconnectApi() : base("pkj", 99)
        {
        }

        internal override void addParameterForRequest(PKJ99_Request requestBase, object[] input)
        {
            // Unlike the parsed inputs of the other pkj controllers, this value is unboxed
            // directly. input[0] must therefore be a boxed int, not a string.
            int roomId = (int)input[0];
            requestBase.roomId = roomId;
        }

        internal override void OnDestroy()
        {
        }
    }
}
