/*
 * Request payload, derived from RequestBase, that carries a user id and an integer point value.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers564654.Api.Mis
{
    public class DaillyMissionRequest : RequestBase
    {

        public DaillyMissionRequest()
        {
        }

        public string userId { get; set; }

        public int point { get; set; }
    }
}
