/*
 * Reply carrying a userId and a phone string.
 */
namespace Assets.Scripts.XocDia.Network.INF
{
    public class INF7_Response
    {
        public string userId { get; set; }
        public string phone { get; set; }
    }
}
