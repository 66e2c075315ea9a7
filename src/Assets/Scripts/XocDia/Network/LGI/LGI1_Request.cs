/*
 * Carries one public userId field on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.LGI
{
    public class LGI1_Request : RequestBase
    {
        public string userId;
    }
}
