/*
 * Names a user, a game and a money type, as public fields on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.HIS
{
    public class HIS0_Request : RequestBase
    {
        public string userId;
        public string gameId;
        public int moneyType;
    }
}
