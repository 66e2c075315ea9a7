/*
 * Carries one integer roomId on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJ9_Request : RequestBase
    {
        public int roomId { set; get; }
    }
}
