/*
 * Requests the "lgi" command 6 with an EmptyRequest and receives a Captcha. No parameters are
 * added and nothing is overridden, so the base class handles both replies and errors.
 */
using Assets.Scripts.XocDia.Network.LGI;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.XocDia.Controllers.Api.LGI
{
    public class CaptchaApi : ApiBaseController<EmptyRequest, Captcha>
    {
        public CaptchaApi() : base("lgi", 6) {}
        internal override void addParameterForRequest(EmptyRequest request, object[] input) {}
        internal override void OnDestroy()
        {
        }
    }
}
