/*
 * Carries one integer roomId on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.ROM
{
    public class ROM8_Request : RequestBase
    {
        public int roomId { set; get; }
    }
}
