/*
 * Push payload carrying a User, a refunded amount and the room id.
 */
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Network.TXM
{
    public class TXM4_Push
    {
        public User user { get; set; }

        public long refundMoney { get; set; }

        public int roomId { get; set; }
    }
}
