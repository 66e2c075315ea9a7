/*
 * Reply with a long winMoney, the userId, long money and moneyK balances, and a long userBet.
 */
namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJ9_Response
    {
        public long winMoney { set; get; }
        public string userId { set; get; }
        public long money { set; get; }
        public long moneyK { get; set; }
        public long userBet{ get; set; }
    }
}
