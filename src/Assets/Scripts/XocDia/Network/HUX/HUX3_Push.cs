/*
 * Has the start and current longs of HUX2_Push plus an end flag.
 */
namespace Assets.Scripts.XocDia.Network.HUX
{
    public class HUX3_Push
    {
        public bool end { set; get; }
        public long start { get; set; }
        public long current { get; set; }
    }
}
