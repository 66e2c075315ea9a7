/*
 * Carries a roomId and a bool big on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJ7_Request : RequestBase
    {
        public int roomId { set; get; }
        public bool big { set; get; }
    }
}
