/*
 * Request payload that adds a money type to the fields inherited from RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.XES
{
    public class XES0_Request : RequestBase
    {
        public int moneyType { get; set; }
    }
}
