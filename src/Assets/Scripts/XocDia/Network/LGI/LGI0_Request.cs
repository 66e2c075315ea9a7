/*
 * Carries userName and userPassword as public fields.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.LGI
{
    public class LGI0_Request : RequestBase
    {
        public string userName;
        public string userPassword;
    }
}
