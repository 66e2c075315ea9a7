/*
 * Carries one public userId field on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.NOT
{
    public class NOT0_Request : RequestBase
    {
        public string userId;
    }
}
