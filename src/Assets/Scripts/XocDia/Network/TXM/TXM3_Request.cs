/*
 * Request payload that adds a room id, a slot id, a user id, a long bet and a money type to
 * RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.TXM
{
    public class TXM3_Request : RequestBase
    {
        public int roomId { get; set; }

        public int slotId { get; set; }

        public string userId { get; set; }

        public long bet { get; set; }

        public int moneyType { get; set; }
    }
}
