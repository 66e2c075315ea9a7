/*
 * Carries a roomId and an int array named selection on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJ8_Request : RequestBase
    {
        public int roomId { set; get; }
        public int[] selection { get; set; }
    }
}
