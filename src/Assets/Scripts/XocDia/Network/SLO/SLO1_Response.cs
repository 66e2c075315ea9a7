/*
 * Reply with results as a list of integer lists, a UserResult, win, freeCount, resultType,
 * per-line results, a miniGameId, and long payHu, winUserMoney and moneyAfterBet. Unlike
 * SL3_1_Response, it has no extraResult list.
 */
using Assets.Scripts.XocDia.Network.SPN;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.SLO
{
    /// <summary>
    /// Distinct from SL3_.LineResult despite having identical members, so values cannot pass
    /// between the two without copying.
    /// </summary>
    public class LineResult
    {
        public int lineId { set; get; }
        public int count { set; get; }
        public List<int> items { set; get; }
    }

    public class SLO1_Response
    {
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
