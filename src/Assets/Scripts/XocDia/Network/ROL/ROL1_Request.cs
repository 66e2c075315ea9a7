/*
 * Carries one public integer moneyType on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.ROL
{
    public class ROL1_Request : RequestBase
    {
        public int moneyType;
    }
}
