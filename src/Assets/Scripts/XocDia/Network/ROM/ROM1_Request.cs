/*
 * Carries one roomId and names RequestBase through its namespace instead of a using directive.
 */
namespace Assets.Scripts.XocDia.Network.ROM
{
    public class ROM1_Request : Core.Network.RequestBase
    {
        public int roomId { get; set; }
    }
}
