/*
 * Declares two response payloads that share a user result, an integer win, a finish flag and a
 * mini-game id.
 */
namespace Assets.Scripts.XocDia.Network.SLO
{
    /// <summary>
    /// Differs from XHK6_Response by carrying a long totalCredit and an index in place of a result
    /// and content.
    /// </summary>
    public class XHKMiniGamePlayResponse
    {
        public UserResult user { get; set; }

        public int win { get; set; }

        public long totalCredit { get; set; }

        public int index { get; set; }

        public bool finish { get; set; }

        public string miniGameId { get; set; }
    }

    public class XHK6_Response
    {
        public UserResult user { get; set; }

        public int win { get; set; }

        public int result { get; set; }

        public bool finish { get; set; }

        public string content { get; set; }

        public string miniGameId { get; set; }
    }
}
