/*
 * Listens for code "sl3" with type 4 and decodes each push into an SL3_4_Push.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Network.SL3;
    using UnityEngine.Events;

    public class SL3StepPushApi : PushApiBaseController<SL3_4_Push>
    {
        public SL3StepPushApi() : base("sl3", 4)
        {
        }
    }
}
