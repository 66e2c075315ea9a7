/*
 * Places bets as DRG sub-type 1. input[0] is any value whose text parses as the room id. input[1]
 * and input[2] must be List<DrSlotBet> instances, which are assigned by reference to bets and
 * forestBets.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.DRG;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.DRG
{
    public class DRGBetApi: ApiBaseController<DRG1_Request, DRG1_Response>
    {
        public DRGBetApi() : base(ApiConfig.DRG, 1)
        {
        }

        internal override void addParameterForRequest(DRG1_Request requestBase, object[] input)
        {
            requestBase.roomId = int.Parse(input[0].ToString());
            requestBase.bets = (List<DrSlotBet>)input[1];
            requestBase.forestBets = (List<DrSlotBet>) input[2];
        }

        internal override void OnDestroy()
        {
        }
    }
}
