/*
 * Carries long odds, an integer moneyType and a gameId string.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.ROM
{
    public class ROM0_Request : RequestBase
    {
        public long odds { get; set; }
        public int moneyType { get; set; }
        public string gameId { get; set; }
    }
}
