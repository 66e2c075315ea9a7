/*
 * Push payload with a state string, a long time, an index and a long currentTime.
 */
namespace Assets.Scripts.XocDia.Network.TXM
{
    public class TXM3_Push
    {
        public string state { get; set; }

        public long time { get; set; }

        public int index { get; set; }

        public long currentTime { get; set; }
    }
}
