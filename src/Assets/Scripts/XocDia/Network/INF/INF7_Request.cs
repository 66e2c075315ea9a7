/*
 * Carries a userId and an otp string on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.INF
{
    public class INF7_Request : RequestBase
    {
        public string userId { get; set; }
        public string otp { get; set; }
    }
}
