/*
 * Carries a userId and a phone string on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.INF
{
    public class INF6_Request : RequestBase
    {
        public string userId { get; set; }
        public string phone { get; set; }
    }
}
