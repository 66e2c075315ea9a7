/*
 * Carries a room, seat, money type and game id, with long minBet and maxBet, all as public fields.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.ROM
{
    public class ROM3_Request : RequestBase
    {
        public int roomId;
        public long minBet;
        public long maxBet;
        public int moneyType;
        public string gameId;
        public int seatId;
    }
}
