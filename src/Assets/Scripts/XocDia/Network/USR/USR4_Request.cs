/*
 * Request payload that adds a public userId field to RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.USR
{
    public class USR4_Request : RequestBase
    {
        public string userId;
    }
}
