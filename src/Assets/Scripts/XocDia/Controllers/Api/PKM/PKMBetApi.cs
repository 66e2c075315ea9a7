/*
 * Sends the "pkm" command 3 with a room id, a bet and a money type. On error it runs the base
 * handling, then passes null to HandleResponseMessage. Code that reacts to this controller's
 * responses must therefore accept a null response.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.PKM;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.PKM
{
    /// <summary>
    /// Api dat cuoc
    /// </summary>
    public class PKMBetApi : ApiBaseController<PKM3_Request, PKM3_Response>
    {
        public PKMBetApi() : base("pkm", 3)
        {

        }

        internal override void addParameterForRequest(PKM3_Request requestBase, object[] input)
        {
            // The room id and money type must be boxed ints. The bet is parsed from text, so an
            // int, a long or a numeric string all work.
            requestBase.roomId = (int)input[0];
            requestBase.bet = long.Parse(input[1].ToString());
            requestBase.moneyType = (int)input[2];
        }

        internal override void OnDestroy()
        {
        }

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            base.HandleErrorMessage(errorMessage);
            HandleResponseMessage(null);

        }
    }
}
