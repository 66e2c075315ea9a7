/*
 * Push message carrying one roundId string.
 */
namespace Assets.Scripts.XocDia.Network.SL3
{
    public class SL3_4_Push
    {
        public string roundId { set; get; }
    }
}
