/*
 * Sends the "pkj" command 7 with a room id and a big flag, both parsed from the inputs' text.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network.PKJ;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.PKJ
{
    public class PKJBigOrSmallApi : ApiBaseController<PKJ7_Request, PKJ7_Response>
    {
        public PKJBigOrSmallApi() : base("pkj", 7)
        {
        }

        internal override void addParameterForRequest(PKJ7_Request requestBase, object[] input)
        {
            requestBase.roomId = int.Parse(input[0].ToString());
            // bool.Parse accepts "True" or "false" in any letter case, so a boxed bool works. Any
            // other text throws FormatException.
            requestBase.big = bool.Parse(input[1].ToString());

            
        }

        internal override void OnDestroy()
        {
        }
    }
}
