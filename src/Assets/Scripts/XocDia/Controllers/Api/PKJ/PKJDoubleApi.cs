/*
 * Sends the "pkj" command 6 for one room. The id is parsed from input[0]'s text, so a null input
 * throws NullReferenceException and non-numeric text throws FormatException.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network.PKJ;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.PKJ
{
    public class PKJDoubleApi : ApiBaseController<PKJ6_Request, PKJ6_Response>
    {
        public PKJDoubleApi() : base("pkj", 6)
        {
        }

        internal override void addParameterForRequest(PKJ6_Request requestBase, object[] input)
        {
            requestBase.roomId = int.Parse(input[0].ToString());

            
        }

        internal override void OnDestroy()
        {
        }
    }
}
