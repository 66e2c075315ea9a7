/*
 * Listens for code "xhk" with type 6 and decodes each push as XHKPot_Response.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Network.HUX;

    public class XHKPotPushApi : PushApiBaseController<XHKPot_Response>
    {
        public XHKPotPushApi() : base("xhk", 6)
        {
        }
    }
}
