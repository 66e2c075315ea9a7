/*
 * Carries one public gameId field on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.LBL
{
    public class LBL0_Request : RequestBase
    {
        public string gameId;
    }
}
