/*
 * Carries a gameId and a subGameId on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.HUX
{
    public class HUX10_Request : RequestBase
    {
        public string gameId { get; set; }
        public string subGameId { get; set; }
    }
}
