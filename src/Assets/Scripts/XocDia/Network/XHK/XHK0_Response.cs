/*
 * Room setup payload with the credit price list and current price, the room id, the money type,
 * winUserMoney, the vice and main prices, and the current round. The optional mini-game info pairs
 * an id with a long time.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.XHK
{
    public class MiniGameInfo
    {
        public string id { get; set; }

        public long time { get; set; }
    }

    public class XHK0_Response
    {
        public List<int> creditPrices { get; set; }

        public int creditPrice { get; set; }

        public int roomId { get; set; }

        public int moneyType { get; set; }

        public long winUserMoney { get; set; }

        public int vicePrice { get; set; }

        public int mainPrice { get; set; }

        public MiniGameInfo miniGameInfo { get; set; }

        public XHK2_Response roundInfo { get; set; }
    }
}
