/*
 * Response payload for a round with its result, dainhan value, win, winUserMoney, color result,
 * payHu, doubling flag, free count, user result, balance after the bet and mini-game id.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.XHK
{
    public class XHK2_Response
    {
        public int result { get; set; }

        public int dainhan { get; set; }

        public long win { get; set; }

        public long winUserMoney { get; set; }

        public int colorResult { get; set; }

        public long payHu { get; set; }

        /// <summary>
        /// A list of the same response type, so one response can nest per-turn results that have
        /// the same fields.
        /// </summary>
        public List<XHK2_Response> turns { get; set; }

        public bool canDouble { get; set; }

        public int freeCount { get; set; }

        public UserResult user { get; set; }

        public long moneyAfterBet { get; set; }

        public string miniGameId { get; set; }
    }
}
