/*
 * Sends the "lho" command 99 with a room id. It uses the same TXM0_Request and TXM0_Response types
 * as LhoEnterApi, so a reply arrives in the same shape.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network.TXM;
using UnityEngine;

namespace AssemblyCSharp
{
    public class LhoReconnectApi : ApiBaseController<TXM0_Request, TXM0_Response>
    {
        public LhoReconnectApi() : base("lho", 99)
        {
        }

        internal override void addParameterForRequest(TXM0_Request requestBase, object[] input)
        {
            // input[0] must be a boxed int. Any other type, or null, throws on unboxing.
            int roomId = (int)input[0];
            requestBase.roomId = roomId;
        }

        internal override void OnDestroy()
        {
        }
    }
}
