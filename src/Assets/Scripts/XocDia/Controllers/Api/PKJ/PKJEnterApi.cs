/*
 * Sends the "pkj" command 0 with only a money type, parsed from input[0]'s text. It receives the
 * same PKJ0_Response type that PKJReconnectApi returns.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network.PKJ;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.PKJ
{
    public class PKJEnterApi : ApiBaseController<PKJ0_Request, PKJ0_Response>
    {
        public PKJEnterApi() : base("pkj", 0)
        {
        }

        internal override void addParameterForRequest(PKJ0_Request requestBase, object[] input)
        {
            requestBase.moneyType = int.Parse(input[0].ToString());

            
        }

        internal override void OnDestroy()
        {
        }
    }
}
