/*
 * Carries a roomId and a sessionId string on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.ROM
{
    public class ROM2_Request : RequestBase
    {
        public int roomId { get; set; }
        public string sessionId { get; set; }
    }
}
