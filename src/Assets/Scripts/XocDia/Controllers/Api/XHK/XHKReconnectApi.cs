/*
 * Reconnect request for the "xhk" code, type 99, whose reply is parsed as the enter reply type.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.XHK;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers.Api.XHK
{
    public class XHKReconnectApi : ApiBaseController<XHK99_Request, XHK0_Response>
    {
        public XHKReconnectApi() : base("xhk", 99)
        {

        }

        internal override void addParameterForRequest(XHK99_Request requestBase, object[] input)
        {
            // input[0] must be a boxed int, or the unboxing throws InvalidCastException.
            int roomId = (int) input[0];
            requestBase.roomId = roomId;
        }

        internal override void OnDestroy()
        {
        }
    }



}
