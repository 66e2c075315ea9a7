/*
 * Carries a miniGameId string and an integer roomId.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLO2_Request : RequestBase
    {
        public string miniGameId { get; set; }
        public int roomId { get; set; }
    }
}
