/*
 * Push message with sender, receiver and message text, plus a game id and integer room, seat and
 * money type.
 */
namespace Assets.Scripts.XocDia.Network.ROM
{
    public class ROM3_Push
    {
        public string sender { get; set; }
        public string receiver { get; set; }
        public string message { get; set; }
        public string gameId { get; set; }
        public int roomId { get; set; }
        public int seatId { get; set; }
        public int moneyType{ get; set; }
    }
}
