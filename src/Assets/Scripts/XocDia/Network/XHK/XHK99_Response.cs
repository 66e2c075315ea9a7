/*
 * Adds a long win and a long creditPrice that hides the int creditPrice inherited from
 * XHK0_Response, so the value read depends on the static type used.
 */
namespace Assets.Scripts.XocDia.Network.XHK
{
    public class XHK99_Response : XHK0_Response
    {
        public long creditPrice { get; set; }

        public long win { get; set; }
    }
}
