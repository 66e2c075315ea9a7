/*
 * Sends the "pkj" command 8 with a room id and an int array holding the selection.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network.PKJ;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.PKJ
{
    public class PKJHoldApi : ApiBaseController<PKJ8_Request, PKJ8_Response>
    {
        public PKJHoldApi() : base("pkj", 8)
        {
        }

        internal override void addParameterForRequest(PKJ8_Request requestBase, object[] input)
        {
            requestBase.roomId = int.Parse(input[0].ToString());
            // input[1] must be an int[] or null. The cast keeps the caller's array reference
            // rather than a copy.
            requestBase.selection = (int[])input[1];

            
        }

        internal override void OnDestroy()
        {
        }
    }
}
