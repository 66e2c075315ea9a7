/*
 * Reply with room, money type and sub-game id, a freeCount, the list of oneLinePrices and a long
 * winUserMoney.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.SL3_
{
    public class SL3_0_Response
    {
        public int roomId { set; get; }
        public int moneyType { get; set; }
        public string subGameId { set; get; }

        public int freeCount { get; set; }
        public List<int> oneLinePrices { set; get; }
        public long winUserMoney { set; get; }
    }
}
