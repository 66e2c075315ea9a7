/*
 * Response payload holding a credit price and a win amount, both as long values.
 */
namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLO99_Response
    {
        public long creditPrice { get; set; }

        public long win { get; set; }
    }
}
