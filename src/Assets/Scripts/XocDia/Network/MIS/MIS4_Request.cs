/*
 * Carries one integer type field on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.MIS
{
    public class MIS4_Request : RequestBase
    {
        public int type;
    }
}
