/*
 * Carries a money type and a game id on top of the RequestBase fields.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Api.HUX
{
    public class HuRequest : RequestBase
    {
        public int moneyType { get; set; }
        public string gameId { get; set; }
    }
}
