/*
 * Adds a long win and a long creditPrice that hides the int creditPrice inherited from
 * XES0_Response, so the value read depends on the static type used.
 */
namespace Assets.Scripts.XocDia.Network.XES
{
    public class XES99_Response : XES0_Response
    {
        public long creditPrice { get; set; }

        public long win { get; set; }
    }
}
