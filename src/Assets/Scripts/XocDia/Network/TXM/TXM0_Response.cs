/*
 * Room state payload with the big and small totals for the table and the user, their counts, the
 * current TXMStep, storm data, history, the dice result, the allowed bet values, the room id and
 * the round id.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.TXM
{
    /// <summary>
    /// Each history entry stores a single integer result, whereas TXMHistory stores a list per
    /// round.
    /// </summary>
    public class RoundHistory
    {
        public string roundId { get; set; }

        public int result { get; set; }
    }

    public class TXM0_Response
    {
        public long totalBetBig { get; set; }

        public long totalBetSmall { get; set; }

        public long userBetBig { get; set; }

        public long userBetSmall { get; set; }

        public int bigCount { get; set; }

        public int smallCount { get; set; }

        public TXMStep step { get; set; }

        public bool storm { get; set; }

        public long totalStorm { get; set; }

        public List<RoundHistory> history { get; set; }

        public List<int> result { get; set; }

        public List<int> betValues { get; set; }

        public int roomId { get; set; }

        public string roundId { get; set; }
    }
}
