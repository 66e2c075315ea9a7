using UnityEngine.Events;
using System;
using Newtonsoft.Json;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;

namespace Assets.Scripts.XocDia.Controllers {
	/// <summary>
	/// Generic request controller: T is the request sent, R the reply type decoded from JSON. Each
	/// instance is keyed by senderId for reply routing.
	/// </summary>
	public abstract class ApiBaseController<T, R>: ControllerBase where T : RequestBase, new() {
        internal abstract void addParameterForRequest(T request, object[] input);

        internal static string PREFIX_METHOD_HANDLING = "handle";
        internal static string PREFIX_METHOD_RESPONSE = "Response";

        private string code;
        private int type;
        private int senderId;
        private string methodName;

        /// <summary>
        /// delegate to handle response from server
        /// </summary>
        public OnResponse<R> handler;

        /// <summary>
        /// delegate to handle error from server
        /// </summary>
        public OnResponse<ErrorMessage> handlerError;

        private T requestBase;

        public ApiBaseController(string code, int type) {
            this.code = code;
            this.type = type;
            // The hash code acts as the routing key for this instance; replies addressed to this
            // id come back to onResponse.
            senderId = GetHashCode();
            methodName = GetMethodHandleName();
        }

        /// <summary>
        /// Listening is tied to active state; deactivation removes the listener so replies no
        /// longer reach a hidden controller.
        /// </summary>
        public override void ActiveChange(bool isActive) {
            base.ActiveChange(isActive);
			if (isActive) {
				RegisterResponseMessage(senderId, onResponse);
			} else {
                // The processor may already be gone during shutdown, so removal is skipped instead
                // of failing.
                if (Singleton<IncomeMessageProcessor>.Instance != null)
                {
                    Singleton<IncomeMessageProcessor>.Instance.RemoveListenerSender(senderId);
                }
			}
		}

        /// <summary>
        /// template method to get method to handle response from server
        /// </summary>
        /// <returns></returns>
        protected virtual string GetMethodHandleName()
        {
            // For R named "XES1_Response" this gives "handleXES1_ResponseResponse".
            return PREFIX_METHOD_HANDLING + typeof(R).Name + PREFIX_METHOD_RESPONSE;
        }

		internal override void onCreate(ViewBase view) {

		}

        /// <summary>
        /// store response from IncomeMessage class
        /// convert object from string using JsonConvert which is provided in Newtonsoft.Json
        /// if type of object is ICheckable invoke valid function to be sure model receive is correct type
        /// also pass object to function HandleResponseMessage
        /// if response from service is contain error. Check detail whether error is APIError
        /// </summary>
        /// <param name="response"></param>
		public void onResponse(ResponseObject response) {
            // On failure the server error is passed on without decoding data.
            if (response.status)
            {
                R responseDataObj = JsonConvert.DeserializeObject<R>(response.data);
                // Replies that implement ICheckable must pass valid(); otherwise they become an
                // API_FORMAT_ERROR instead of reaching handlers.
                if (responseDataObj is ICheckable) {
                    if (((ICheckable)responseDataObj).valid()) {
                        HandleResponseMessage(responseDataObj);
                    } else {
                        HandleErrorMessage(ApiErrorConfig.API_FORMAT_ERROR);
                    }
                } else {
                    HandleResponseMessage(responseDataObj);
                }
            } else {
                HandleErrorMessage(response.error);
            }
		}

        /// <summary>
        /// invoke the handler already register outside
        /// </summary>
        /// <param name="responseMessage"></param>
        public virtual void HandleResponseMessage(R responseMessage)
        {
            dispatchResponseObj(responseMessage);
        }
        /// <summary>
        /// don't know the api is failed
        /// send to common view controller to handle
        /// </summary>
        /// <param name="errorMessage"></param>
        public virtual void HandleErrorMessage(ErrorMessage errorMessage) {
            // The default route passes code and type so the view can tell which call failed.
            view.handleErrorMessage(code, type, errorMessage);
        }

        /// <summary>
        /// send request, it create new RequestBase and call function addParameterForRequest to generate URL and send to server
        /// </summary>
        /// <param name="input"></param>
        public void sendRequest(params object[] input) {
            // A fresh request is built per call; ResendRequest later repeats only the most recent
            // one.
            requestBase = new T();
            requestBase.SenderId = senderId;
            requestBase.Code = code;
            requestBase.Type = type;
            addParameterForRequest(this.requestBase, input);
            // Registers again even while active, so a send works before ActiveChange(true) has
            // run.
            RegisterResponseMessage(senderId, onResponse);
            NetworkClient.SendRequest(requestBase);
        }

        /// <summary>
        /// with those have validate data model, can invoke this function when response is success
        /// </summary>
        /// <param name="responseDataObj"></param>
        private void dispatchResponseObj(R responseDataObj) {
            // handler is called without a null check, so subclasses using the default path need it
            // assigned first.
            handler(responseDataObj);
        }
        /// <summary>
        /// Before any sendRequest, requestBase is still null and that null is what gets sent.
        /// </summary>
        public void ResendRequest()
        {
            NetworkClient.SendRequest(requestBase);
        }
	}
}
