/*
 * Has the same members as PKJ1_Response, from cards and cardsWin through canDouble, but is a
 * separate type, so a handler written for one does not accept the other.
 */
using System.Collections.Generic;
using R = Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJ8_Response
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
