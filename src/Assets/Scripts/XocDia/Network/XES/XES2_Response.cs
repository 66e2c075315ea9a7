/*
 * Response payload for one round: the user result, the run type and result, the big and small
 * multipliers, the lucky list, the win, whether doubling is allowed, winUserMoney, the balance
 * after the bet and payHu.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.XES
{
    public class XES2_Response
    {
        public UserResult user { get; set; }

        public int runType { get; set; }

        public int result { get; set; }

        public int bigMultip { get; set; }

        public int smallMultip { get; set; }

        public List<int> luckys { get; set; }

        public int win { get; set; }

        public bool canDouble { get; set; }

        public long winUserMoney { get; set; }

        public long moneyAfterBet { get; set; }

        public long payHu { get; set; }
    }
}
