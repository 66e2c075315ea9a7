/*
 * Carries one integer betIndex on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.HUX
{
    public class HUX5_Request : RequestBase
    {
        public int betIndex { get; set; }
    }
}
