/*
 * Request payload that adds a user id and an integer type to RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.TML
{
    public class TML0_Request : RequestBase
    {
        public string userId { get; set; }

        public int type { get; set; }
    }
}
