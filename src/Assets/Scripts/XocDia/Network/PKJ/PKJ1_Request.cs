/*
 * Carries a roomId and a long bet on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJ1_Request : RequestBase
    {
        public int roomId { set; get; }
        public long bet { set; get; }
    }
}
