/*
 * Response payload carrying a user result, a long win, a chosen index, a finish flag and a
 * mini-game id.
 */
namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLOOpenTreasure_Response
    {
        public UserResult user { get; set; }

        public long win { get; set; }

        public int index { get; set; }

        public bool finish { get; set; }

        public string miniGameId { get; set; }
    }
}
