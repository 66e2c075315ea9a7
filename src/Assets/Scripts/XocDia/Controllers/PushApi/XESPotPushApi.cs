/*
 * Listens for code "hux" with type 6 and decodes each push as XESPot_Response.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Network.HUX;

    public class XESPotPushApi : PushApiBaseController<XESPot_Response>
    {
        public XESPotPushApi() : base("hux", 6)
        {
        }
    }
}
