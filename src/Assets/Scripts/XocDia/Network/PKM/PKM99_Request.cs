/*
 * Carries one integer roomId on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.PKM
{
    public class PKM99_Request : RequestBase
    {
        public int roomId { set; get; }
    }
}
