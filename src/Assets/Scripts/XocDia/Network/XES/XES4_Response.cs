/*
 * Response payload with a win amount, a user id, balances in two money fields and the user's bet.
 */
namespace Assets.Scripts.XocDia.Network.XES
{
    public class XES4_Response
    {
        public long winMoney { get; set; }

        public string userId { get; set; }

        public long money { get; set; }

        public long moneyK { get; set; }

        public long userBet { get; set; }
    }
}
