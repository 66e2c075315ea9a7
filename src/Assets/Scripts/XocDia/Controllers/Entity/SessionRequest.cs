/*
 * Request object that adds a session id to the sender, code and type fields RequestBase already
 * carries.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class SessionRequest : RequestBase
    {
        public SessionRequest()
        {
        }

        public string sessionId
        {
            get;
            set;
        }

    }
}
