/*
 * Carries one integer roomId on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.SL3_
{
    public class SL3_99_Request : RequestBase
    {
        public int roomId { set; get; }
    }
}
