/*
 * Chat send request that carries room, user and message as public fields on top of RequestBase.
 */
namespace Assets.Scripts.XocDia.Network.CHA
{
    using Assets.Scripts.Core.Network;

    public class CHA0_Request : RequestBase
    {
        public int roomId;
        public string userId;
        public string message;
    }
}
