/*
 * Defines NotifyMessage, a message text with a total count. Also defines a collection controller
 * that sends the "not" command 0 with the user id from input[0] and receives ServerMessage items.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.NOT;
using System;

namespace Assets.Scripts.XocDia.Controllers.Api.NOT
{
    public class NotifyMessage
    {
        public String message
        {
            get;
            set;
        }

        public int total {
            get; set;
        }
    }

    /// <summary>
    /// Api Notify
    /// </summary>
    public class NotifyMessageApi : CollectionApiBase<NOT0_Request, ServerMessage>
    {
        public NotifyMessageApi() : base("not", 0)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(NOT0_Request infoRequest, object[] input)
        {
            // input[0] must be a string or null, because the cast does no conversion.
            infoRequest.userId = (string)input[0];
        }
    }
}
