/*
 * Request payload that adds a room id, a user id and an array of BetInfo entries to RequestBase.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Network.XDG
{
    public class XDG15_Request : RequestBase
    {
        public int roomId { get; set; }

        public string userId { get; set; }

        public BetInfo[] betInfo { get; set; }
    }
}
