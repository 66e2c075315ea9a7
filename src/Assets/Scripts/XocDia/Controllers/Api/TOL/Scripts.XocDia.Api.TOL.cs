/*
 * Sends "tol" command 0 with only a room id, unboxed from input[0], so it must be a boxed int.
 * TolResponse has no fields, so a caller can only observe success or an error.
 */
namespace Assets.Scripts.XocDia.Controllers.Api.TOL
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers;

    public class TolApi : ApiBaseController<TolRequest, TolResponse>
    {
        public TolApi() : base("tol", 0)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(TolRequest request, object[] input)
        {
            request.roomId = (int)input[0];
        }
    }

    public class TolRequest : RequestBase
    {
        public int roomId { get; set; }
    }

    public class TolResponse
    {
    }
}
