/*
 * Has the same members as PKJ6_Response but is a separate type, so a value of one cannot be
 * assigned to the other.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJ7_Response
    {
        public List<string> cards { set; get; }
        public string userId { set; get; }
        public long money { set; get; }
        public long moneyK { get; set; }
        public long totalUserWin { get; set; }
        public bool canSelect { get; set; }
        public bool win { set; get; }
    }
}
