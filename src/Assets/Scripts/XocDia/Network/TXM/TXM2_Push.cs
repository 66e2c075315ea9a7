/*
 * Push payload carrying the current TXMStep, the room id, winUserMoney and the round id.
 */
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Network.TXM
{
    public class TXM2_Push
    {
        public TXMStep step { get; set; }

        public int roomId { get; set; }

        public long winUserMoney { get; set; }

        public string roundId { get; set; }
    }
}
