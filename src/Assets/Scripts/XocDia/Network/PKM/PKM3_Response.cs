/*
 * Reply with a UserResult, an int userReceived, string cards, integer moneyType and result, and
 * long moneyAfterBet and payHu.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.PKM
{
    public class PKM3_Response
    {
        public UserResult user { get; set; }
        public int userReceived { set; get; }
        public List<string> cards { get; set; }
        public int moneyType { get; set; }
        public int result { get; set; }
        public long moneyAfterBet { get; set; }
        public long payHu { get; set; }
    }
}
