/*
 * Response payload describing one bet: the slot name and id, the user id and name, the bet, the
 * user's totals overall and within the slot, the table total, cash, the room id and the user's bet
 * count.
 */
namespace Assets.Scripts.XocDia.Network.TXM
{
    public class TXM3_Response
    {
        public string slotName { get; set; }

        public string userId { get; set; }

        public string userName { get; set; }

        public int slotId { get; set; }

        public long bet { get; set; }

        public long totalUserBet { get; set; }

        public long totalUserInSlotBet { get; set; }

        public long totalBet { get; set; }

        public long cash { get; set; }

        public int roomId { get; set; }

        public int userBetCount { get; set; }
    }
}
