/*
 * Carries one userId string on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.INF
{
    public class INF0_Request : RequestBase
    {
        public string userId { set; get; }
    }
}
