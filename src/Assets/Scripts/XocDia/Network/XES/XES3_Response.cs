/*
 * Response payload carrying a user result, a value, a win, winUserMoney and the balance after the
 * bet.
 */
namespace Assets.Scripts.XocDia.Network.XES
{
    public class XES3_Response
    {
        public UserResult user { get; set; }

        public long value { get; set; }

        public long win { get; set; }

        public long winUserMoney { get; set; }

        public long moneyAfterBet { get; set; }
    }
}
