/*
 * Listens for code "hux" with type 10 and decodes each push as SLOPot_Response.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Network.HUX;

    public class SLOPotPushApi : PushApiBaseController<SLOPot_Response>
    {
        public SLOPotPushApi() : base("hux", 10)
        {
        }
    }
}
