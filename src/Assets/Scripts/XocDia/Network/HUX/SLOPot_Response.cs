/*
 * Implements IBroadcast with long arrays of money and loseMoney, an int array of positions, a
 * float winRate, and the game and sub-game ids.
 */
using Assets.Scripts.Core.Network;


namespace Assets.Scripts.XocDia.Network.HUX
{
    public class SLOPot_Response : IBroadcast
    {
        public long[] money { set; get; }
        public long[] loseMoney { set; get; }
        public int[] position { set; get; }
        public float winRate { get; set; }
        public string gameId { get; set; }
        public string subGameId { get; set; }
    }
}
