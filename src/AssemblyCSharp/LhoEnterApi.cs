/*
 * Builds the request for the "lho" command 0. It copies the room id from the caller's first input
 * into a TXM0_Request and leaves response and error handling to ApiBaseController.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network.TXM;
using UnityEngine;

namespace AssemblyCSharp
{
    public class LhoEnterApi : ApiBaseController<TXM0_Request, TXM0_Response>
    {
        public LhoEnterApi() : base("lho", 0)
        {
        }

        internal override void addParameterForRequest(TXM0_Request requestBase, object[] input)
        {
            // input[0] must be a boxed int. A long, a string or null throws on this unboxing cast.
            int roomId = (int)input[0];
            requestBase.roomId = roomId;
        }

        internal override void OnDestroy()
        {
        }
    }
}
