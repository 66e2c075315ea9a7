/*
 * Sends the "pkj" command 9 for the room whose id is parsed from input[0]'s text. An int and a
 * numeric string both work; null throws NullReferenceException.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network.PKJ;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.PKJ
{
    public class PKJCollectApi : ApiBaseController<PKJ9_Request, PKJ9_Response>
    {
        public PKJCollectApi() : base("pkj", 9)
        {
        }

        internal override void addParameterForRequest(PKJ9_Request requestBase, object[] input)
        {
            requestBase.roomId = int.Parse(input[0].ToString());

            
        }

        internal override void OnDestroy()
        {
        }
    }
}
