/*
 * Base for outgoing requests, whose Code, Type and SenderId are kept out of the JSON body. Also
 * holds the response envelope: a status flag, an optional code/message error and data as a string.
 */
using Newtonsoft.Json;

namespace Assets.Scripts.Core.Network
{
    public class RequestBase
    {
        /// <summary>
        /// Copied into the packet header by OutgoingMessageProcessor rather than serialized into
        /// the content.
        /// </summary>
        [JsonIgnore]
        public string Code { get; set; }

        [JsonIgnore]
        public int Type { get; internal set; }

        [JsonIgnore]
        public int SenderId { get; set; }
    }

    public class ErrorMessage
    {
        public ErrorMessage()
        {
        }

        public ErrorMessage(int code, string message)
        {
            this.code = code;
            this.message = message;
        }

        public int code { get; set; }
        public string message { get; set; }
    }

    public class ResponseObject
    {
        public ResponseObject()
        {
        }

        public bool status { get; set; }
        public ErrorMessage error { get; set; }
        public string data { get; set; }
    }
}
