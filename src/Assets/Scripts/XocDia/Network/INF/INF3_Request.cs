/*
 * Carries a password and a secretPass string.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.INF
{
    public class INF3_Request : RequestBase
    {
        public string password { get; set; }
        public string secretPass { get; set; }
    }
}
