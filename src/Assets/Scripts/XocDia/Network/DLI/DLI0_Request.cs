/*
 * Carries one integer location on top of RequestBase; the empty constructor leaves it at 0 until
 * it is set.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.DLI
{
    public class DLI0_Request : RequestBase
    {
        public int location { set; get; }
        public DLI0_Request() { }
    }
}
