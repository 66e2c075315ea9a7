/*
 * Request payload that adds an integer room id and a seat id to the fields inherited from
 * RequestBase.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Network.XDG
{
    public class XDG10_Request : RequestBase
    {
        public int roomId { get; set; }

        public int seatId { get; set; }
    }
}
