/*
 * Requests EVN sub-type 0 with no parameters and receives a collection of EventEntity items, each
 * holding an image address and a content address as strings.
 */
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Controllers.Api.EVN
{
    public class EventEntity
    {
        public string imageUrl;
        public string contentUrl;
    }
    public class GetEventApi : CollectionApiBase<EmptyRequest,EventEntity>
    {
        public GetEventApi() : base(ApiConfig.EVN, 0)
        {
        }

        internal override void addParameterForRequest(EmptyRequest requestBase, object[] input)
        {
        }

        internal override void OnDestroy()
        {
        }
    }
}
