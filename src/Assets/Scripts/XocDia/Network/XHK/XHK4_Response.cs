/*
 * Response payload with a User object and, separately, a user id, a win amount, balances in two
 * money fields and the user's bet.
 */
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Network.XHK
{
    public class XHK4_Response
    {
        public User user { get; set; }
        public long winMoney { get; set; }
        public string userId { get; set; }
        public long money { get; set; }
        public long moneyK { get; set; }
        public long userBet { get; set; }
    }
}
