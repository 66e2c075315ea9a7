/*
 * Request payload that adds a room id and a long bet to the fields inherited from RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.SPN
{
    public class SPN3_Request : RequestBase
    {
        public int roomId { get; set; }

        public long bet { get; set; }
    }
}
