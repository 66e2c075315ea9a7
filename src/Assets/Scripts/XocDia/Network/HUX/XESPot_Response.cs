/*
 * Carries a single float, potPercent.
 */
namespace Assets.Scripts.XocDia.Network.HUX
{
    public class XESPot_Response
    {
        public float potPercent { get; set; }

    }
}
