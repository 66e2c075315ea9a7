/*
 * Sends the "pkj" command 1 with a room id and a bet.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network.PKJ;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.PKJ
{
    public class PKJDealApi : ApiBaseController<PKJ1_Request, PKJ1_Response>
    {
        public PKJDealApi() : base("pkj", 1)
        {
        }

        internal override void addParameterForRequest(PKJ1_Request requestBase, object[] input)
        {
            requestBase.roomId = int.Parse(input[0].ToString());
            // Because the text is parsed, the bet may arrive as an int, a long or a numeric
            // string. A value beyond long range throws OverflowException.
            requestBase.bet = long.Parse(input[1].ToString());

            
        }

        internal override void OnDestroy()
        {
        }
    }
}
