/*
 * Carries a roomId and a seatId as public fields.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.ROM
{
    public class ROM4_Request : RequestBase
    {
        public int roomId;
        public int seatId;
    }
}
