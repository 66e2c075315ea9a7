/*
 * Reply with a long creditPrice and a long win.
 */
namespace Assets.Scripts.XocDia.Network.SL3_
{
    public class SL3_99_Response
    {
        public long creditPrice { get; set; }
        public long win { set; get; }
    }
}
