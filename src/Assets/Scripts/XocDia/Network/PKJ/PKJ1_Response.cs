/*
 * Reply describing a dealt hand: string cards, integer cardsWin entries, an integer resultType,
 * and a PKJState holding one step index. It also carries the user id, a long totalUserWin, long
 * money and moneyK balances, and a canDouble flag.
 */
using R = Assets.Scripts.XocDia.Controllers.Entity;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJState
    {
        public int index { set; get; }
    }


    public class PKJ1_Response
    {
        public List<string> cards { set; get; }
        public List<int> cardsWin { set; get; }
        public int resultType { get; set; }
        public PKJState state { get; set; }
        public long totalUserWin { get; set; }
        public string userId { set; get; }
        public long money { set; get; }
        public long moneyK { get; set; }
        public bool canDouble { get; set; }
    }
}
