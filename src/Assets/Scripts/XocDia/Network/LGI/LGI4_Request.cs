/*
 * Carries deviceInfo as a property, where LGI3_Request uses a public field.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.LGI
{
    public class LGI4_Request : RequestBase
    {
        public string deviceInfo { get; set; }
    }
}
