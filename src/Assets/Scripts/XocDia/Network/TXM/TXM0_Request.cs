/*
 * Request payload that adds a room id to the fields inherited from RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.TXM
{
    public class TXM0_Request : RequestBase
    {
        public int roomId { get; set; }
    }
}
