/*
 * Request payload that adds a room id and a sell type to RequestBase. The constants Can, Le and
 * Chan supply the values 0, 1 and 2 for sellType.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Network.XDG
{
    public class XDG12_Request : RequestBase
    {
        public const int Can = 0;
        public const int Le = 1;
        public const int Chan = 2;

        public int roomId { get; set; }

        public int sellType { get; set; }
    }
}
