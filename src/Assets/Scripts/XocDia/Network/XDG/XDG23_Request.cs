/*
 * Request payload that adds a room id, a slot id and a user id to RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.XDG
{
    public class XDG23_Request : RequestBase
    {
        public int roomId { get; set; }

        public int slotId { get; set; }

        public string userId { get; set; }
    }
}
