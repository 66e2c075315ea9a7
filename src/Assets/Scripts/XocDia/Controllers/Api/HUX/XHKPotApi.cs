/*
 * Two request controllers share the "hux" code and one response type. Type 5 sends a bet index and
 * type 6 sends an empty request. The base controller delivers both replies to its handler.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.HUX;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers.Api.HUX
{
    public class XHKPOTBetApi : ApiBaseController<HUX5_Request, XHKPot_Response>
    {
        public XHKPOTBetApi() : base("hux", 5) { }
        internal override void OnDestroy() { }

        internal override void addParameterForRequest(HUX5_Request request, object[] input)
        {
            // Going through ToString accepts either an int or a numeric string. Anything else
            // throws FormatException before sendRequest reaches the network.
            request.betIndex = int.Parse(input[0].ToString());
        }
    }

    public class XHKPOTGetValueApi : ApiBaseController<EmptyRequest, XHKPot_Response>
    {
        public XHKPOTGetValueApi() : base("hux", 6) { }
        internal override void OnDestroy() { }

        internal override void addParameterForRequest(EmptyRequest request, object[] input)
        {
        }
    }

}
