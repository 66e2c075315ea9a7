/*
 * Request payload that adds a room id, a user id, a slot id and a long bet to the fields inherited
 * from RequestBase.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Network.XDG
{
    public class XDG3_Request : RequestBase
    {
        public int roomId { get; set; }

        public string userId { get; set; }

        public int slotId { get; set; }

        public long bet { get; set; }
    }
}
