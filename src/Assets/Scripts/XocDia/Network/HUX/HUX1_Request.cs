/*
 * Names a user, a round and a game, all as string properties.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.HUX
{
    public class HUX1_Request : RequestBase
    {
        public string userId { get; set; }
        public string roundId { get; set; }
        public string gameId { get; set; }
    }
}
