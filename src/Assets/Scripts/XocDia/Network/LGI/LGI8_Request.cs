/*
 * Carries one public secretPassword field on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.LGI
{
    public class LGI8_Request : RequestBase
    {
        public string secretPassword;
    }
}
