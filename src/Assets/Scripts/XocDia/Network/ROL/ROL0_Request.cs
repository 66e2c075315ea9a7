/*
 * Carries one public lobbyId string on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.ROL
{
    public class ROL0_Request : RequestBase
    {
        public string lobbyId;
    }
}
