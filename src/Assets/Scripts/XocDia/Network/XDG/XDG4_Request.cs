/*
 * Request payload that adds a room id and a seat id to RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.XDG
{
    public class XDG4_Request : RequestBase
    {
        public int roomId { get; set; }

        public int seatId { get; set; }
    }
}
