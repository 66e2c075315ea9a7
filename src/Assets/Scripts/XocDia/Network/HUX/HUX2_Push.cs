/*
 * Push message with two long values, start and current.
 */
namespace Assets.Scripts.XocDia.Network.HUX
{
    public class HUX2_Push
    {
        public long start { get; set; }
        public long current { get; set; }
    }
}
