/*
 * Response payload carrying a user result, an integer win and result, a finish flag, content text
 * and a mini-game id.
 */
namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLO3_Response
    {
        public UserResult user { get; set; }
        public int win { get; set; }
        public int result { get; set; }
        public bool finish { get; set; }
        public string content { get; set; }
        public string miniGameId { get; set; }
    }
}
