/*
 * Carries a roomId, a long bet and an integer moneyType.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.PKM
{
    public class PKM3_Request : RequestBase
    {
        public int roomId { set; get; }
        public long bet { set; get; }
        public int moneyType { get; set; }
    }
}
