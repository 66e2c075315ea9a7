/*
 * Carries a moneyType and a subGameId string on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLO0_Request : RequestBase
    {
        public int moneyType { get; set; }
        public string subGameId { get; set; }
    }
}
