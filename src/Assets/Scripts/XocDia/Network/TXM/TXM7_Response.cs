/*
 * Response payload listing past rounds, each with a round id and its list of integer results.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.TXM
{
    public class TXMHistory
    {
        public string roundId { get; set; }

        public List<int> result { get; set; }
    }

    public class TXM7_Response
    {
        public List<TXMHistory> history { get; set; }
    }
}
