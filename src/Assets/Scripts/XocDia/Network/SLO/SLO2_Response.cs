/*
 * Defines MiniGameInfo, with two integer counts, and SLO2_Response, with a string id, an integer
 * time and an info string.
 */
namespace Assets.Scripts.XocDia.Network.SLO
{
    public class MiniGameInfo
    {
        public int count { get; set; }
        public int totalCount { get; set; }
    }
    public class SLO2_Response
    {
        public string id { get; set; }
        public int time { get; set; }
        public string info { get; set; }
    }
}
