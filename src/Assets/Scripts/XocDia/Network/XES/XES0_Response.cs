/*
 * Room setup payload with the current and allowed credit prices, the two fix values, the big and
 * small multiplier lists, the room id, the money type, winUserMoney and the current round as an
 * XES2_Response.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.XES
{
    public class XES0_Response
    {
        public int creditPrice { get; set; }

        public List<int> creditPrices { get; set; }

        public int fixBar { get; set; }

        public int fixApple { get; set; }

        public List<int> bigMultiple { get; set; }

        public List<int> smallMultiple { get; set; }

        public int roomId { get; set; }

        public int moneyType { get; set; }

        public long winUserMoney { get; set; }

        public XES2_Response roundInfo { get; set; }
    }
}
