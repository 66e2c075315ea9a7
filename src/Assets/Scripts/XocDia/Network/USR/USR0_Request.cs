/*
 * Request payload that adds a public gameId field to RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.USR
{
    public class USR0_Request : RequestBase
    {
        public string gameId;
    }
}
