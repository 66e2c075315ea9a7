/*
 * Adds a single public giftCode field to RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.GIF
{
    public class GIF0_Request : RequestBase
    {
        public string giftCode;
    }
}
