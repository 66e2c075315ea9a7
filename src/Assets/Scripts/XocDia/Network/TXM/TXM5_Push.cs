/*
 * Push payload for a finished round: the dice list, the big-or-small outcome, the user result, the
 * win, the room and round ids, an optional refund, and the tai and xiu totals.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.TXM
{
    public class TXM5_Push
    {
        public List<int> result { get; set; }

        public int bigOrSmall { get; set; }

        public UserResult user { get; set; }

        public long winMoney { get; set; }

        public int roomId { get; set; }

        public string roundId { get; set; }

        public TXM4_Push refund { get; set; }

        public long tai { get; set; }

        public long xiu { get; set; }

        public bool IsStorm()
        {
            // Returns true only for exactly three equal entries; for example, [4,4,4] gives true,
            // while [4,4,5], a null list or two entries give false.
            if (result != null && result.Count == 3 && result[0] == result[1] && result[0] == result[2])
            {
                return true;
            }

            return false;
        }
    }
}
