/*
 * Reply with string cards, a user id, long money, moneyK and totalUserWin values, and canSelect
 * and win flags.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJ6_Response
    {
        public List<string> cards { set; get; }
        public string userId { set; get; }
        public long money { set; get; }
        public long moneyK { get; set; }
        public long totalUserWin{ get; set; }
        public bool canSelect{ get; set; }
        public bool win { set; get; }
    }
}
