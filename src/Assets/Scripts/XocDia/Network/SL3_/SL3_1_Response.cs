/*
 * Reply with results as a list of integer lists, an extraResult list, a UserResult, a long win,
 * freeCount, resultType, per-line LineResult entries, a miniGameId, and long payHu, winUserMoney
 * and moneyAfterBet.
 */
using Assets.Scripts.XocDia.Network.SPN;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.SL3_
{
    /// <summary>
    /// A separate type from the LineResult in the SLO namespace, so code that imports both
    /// namespaces must qualify the name.
    /// </summary>
    public class LineResult
    {
        public int lineId { set; get; }
        public int count { set; get; }
        public List<int> items { set; get; }
    }

    public class SL3_1_Response
    {
        public List<int> extraResult { get; set; }
        public List<List<int>> results { get; set; }
        public UserResult user { set; get; }
        public long win { set; get; }
        public int freeCount { set; get; }
        public int resultType { set; get; }
        public List<LineResult> lineResults { set; get; }
        public string miniGameId { set; get; }
        public long payHu { set; get; }
        public long winUserMoney { get; set; }
        public long moneyAfterBet { set; get; }
    }
}
