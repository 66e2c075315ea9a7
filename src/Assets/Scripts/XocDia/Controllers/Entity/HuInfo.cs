using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.HUX;
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class HuInfo:IBroadcast
    {
        /// <summary>
        /// Defaults are three-slot arrays of zeros, an empty gameId and winRate 98.
        /// </summary>
        public HuInfo ()
        {
            gameId = string.Empty;
            money = new long[3];
            loseMoney = new long[3];
            position = new int[3];
            winRate = 98;
        }
        /// <summary>
        /// Array lengths come from the response rather than being fixed at three; a null response
        /// throws.
        /// </summary>
        public HuInfo (SLOPot_Response gamePod)
        {
            gameId = gamePod.gameId;
            loseMoney = gamePod.loseMoney;
            position = gamePod.position;
            money = gamePod.money;
            winRate = gamePod.winRate;
        }
        /// <summary>
        /// Gets or sets the money.
        /// </summary>
        public long[] money {get; set;}
        /// <summary>
        /// Gets or sets the lose money.
        /// </summary>
        public long[] loseMoney {get; set;}
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        public int[] position {get; set;}
        /// <summary>
        /// Gets or sets the game identifier.
        /// </summary>
        public string gameId {get; set;}
        /// <summary>
        /// Gets or sets the win rate.
        /// </summary>
        public float winRate {get; set;}
    }
}
