/*
 * Carries a gameId and names RequestBase through its Core.Network namespace instead of a using
 * directive.
 */
namespace Assets.Scripts.XocDia.Network.HUX
{
    public class HUX9_Request : Core.Network.RequestBase
    {
        public string gameId { get; set; }
    }
}
