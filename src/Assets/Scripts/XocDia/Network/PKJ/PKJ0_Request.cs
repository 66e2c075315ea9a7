/*
 * Carries one integer moneyType on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.PKJ
{
    public class PKJ0_Request : RequestBase
    {
        public int moneyType { set; get; }
    }
}
