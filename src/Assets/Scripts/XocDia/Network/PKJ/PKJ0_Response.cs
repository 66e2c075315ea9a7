/*
 * Reply with a roomId, long betValues and float winRates.
 */
namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJ0_Response
    {
        public int roomId { get; set; }
        public long[] betValues { get; set; }
        public float[] winRates { set; get; }
    }
}
