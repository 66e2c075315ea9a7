/*
 * Response payload holding a single float value named potPercent.
 */
namespace Assets.Scripts.XocDia.Network.HUX
{
    public class XHKPot_Response
    {
        public float potPercent { get; set; }
    }
}
