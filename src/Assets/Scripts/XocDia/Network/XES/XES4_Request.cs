/*
 * Request payload that adds a room id to the fields inherited from RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.XES
{
    public class XES4_Request : RequestBase
    {
        public int roomId { get; set; }
    }
}
