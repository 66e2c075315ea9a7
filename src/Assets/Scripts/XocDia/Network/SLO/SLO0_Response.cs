/*
 * Has the members of SL3_0_Response plus a miniGameInfo member, typed as SLO2_Response, with an
 * id, a time and an info string.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLO0_Response
    {
        public int roomId { set; get; }
        public int moneyType { get; set; }
        public string subGameId { set; get; }

        public int freeCount { get; set; }
        public List<int> oneLinePrices { set; get; }
        public SLO2_Response miniGameInfo { get; set; }
        public long winUserMoney { set; get; }
    }
}
