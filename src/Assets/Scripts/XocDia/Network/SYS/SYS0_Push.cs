/*
 * Push payload carrying a single message string.
 */
namespace Assets.Scripts.XocDia.Network.SYS
{
    public class SYS0_Push
    {
        public string message { get; set; }
    }
}
