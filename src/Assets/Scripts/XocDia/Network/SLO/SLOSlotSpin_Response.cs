/*
 * Response payload for a spin: results is a nested list of integers, sent with the win, free
 * count, result type, per-line results, a mini-game id, winUserMoney and a finish flag.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLOSlotSpin_Response
    {
        public List<List<int>> results { get; set; }

        public UserResult user { get; set; }

        public long win { get; set; }

        public int freeCount { get; set; }

        public int resultType { get; set; }

        public List<LineResult> lineResults { get; set; }

        public string miniGameId { get; set; }

        public long winUserMoney { get; set; }

        public bool finish { get; set; }
    }
}
