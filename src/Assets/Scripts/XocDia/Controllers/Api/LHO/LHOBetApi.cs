/*
 * Places a bet with the "lho" command 3. It fills the room, slot, user, bet amount and money type
 * of a TXM3_Request from five positional inputs.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.TXM;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.LHO
{
    /// <summary>
    /// Api dat cuoc
    /// </summary>
    public class LHOBetApi : ApiBaseController<TXM3_Request, TXM3_Response>
    {
        public LHOBetApi() : base("lho", 3)
        {

        }

        internal override void addParameterForRequest(TXM3_Request requestBase, object[] input)
        {
            // Indexes 0, 1 and 4 must be boxed ints and index 3 a boxed long, so a bet of 100
            // boxed as an int fails the cast. Index 2 can be any non-null value because it goes
            // through ToString.
            int roomId = (int)input[0];
            int seatId = (int)input[1];
            string userId = input[2].ToString();
            long bet = (long)input[3];

            requestBase.moneyType = (int)input[4];
            requestBase.roomId = roomId;
            requestBase.slotId = seatId;
            requestBase.userId = userId;
            requestBase.bet = bet;
        }

        internal override void OnDestroy()
        {
        }
    }
}
