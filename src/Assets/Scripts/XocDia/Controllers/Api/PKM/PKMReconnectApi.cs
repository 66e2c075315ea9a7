/*
 * Sends the "pkm" command 99 with a room id and receives the PKM0_Response type also used by
 * PKMEnterApi.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.PKM;
using Assets.Scripts.XocDia.Network.PKM;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.PKM
{
    public class PKMReconnectApi : ApiBaseController<PKM99_Request, PKM0_Response>
    {
        public PKMReconnectApi() : base("pkm", 99)
        {
        }

        internal override void addParameterForRequest(PKM99_Request requestBase, object[] input)
        {
            // input[0] must be a boxed int. A string or a long throws InvalidCastException.
            int roomId = (int)input[0];
            requestBase.roomId = roomId;
        }

        internal override void OnDestroy()
        {
        }
    }
}
