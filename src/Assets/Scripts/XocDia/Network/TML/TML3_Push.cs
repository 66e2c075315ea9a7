/*
 * Push payload carrying a single integer total.
 */
namespace Assets.Scripts.XocDia.Network.TML
{
    public class TML3_Push
    {
        public int total { get; set; }
    }
}
