/*
 * Carries one deviceInfo string as a public field.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.LGI
{
    public class LGI3_Request : RequestBase
    {
        public string deviceInfo;
    }
}
