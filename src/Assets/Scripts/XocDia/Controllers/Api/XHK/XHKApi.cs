/*
 * Request controllers for the "xhk" code cover enter, buy-in, play, double, collect and a mini
 * game. Each fills its typed request from the positional sendRequest arguments. The mini-game play
 * controller also unwraps a JSON string nested in its reply. Several controllers override error
 * handling to bypass the view, choosing between a caller handler, an OK pop-up and a timeout
 * callback.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.SLO;
using Assets.Scripts.XocDia.Network.XHK;
using Newtonsoft.Json;
using UnityEngine.Events;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;

namespace Assets.Scripts.XocDia.Controllers.Api.XHK {
    /// <summary>
    /// Fixes the code to "xhk" for subclasses; they must still implement addParameterForRequest.
    /// </summary>
    public abstract class XHKApi<T, R> : ApiBaseController<T, R> where T : RequestBase, new()
    {
        public XHKApi(int type): base("xhk", type) {

        }

        internal override void OnDestroy()
        {

        }
    }

    public class XHKBuyInApi : ApiBaseController<XHK1_Request, XHK1_Response>
    {
        public XHKBuyInApi() : base("xhk", 1)
        {

        }

        internal override void addParameterForRequest(XHK1_Request requestBase, object[] input) {
            // roomId is sent as a string; collect and the mini-game calls send it as an int
            // instead.
            requestBase.roomId = input[0].ToString();
            requestBase.creditPrice = long.Parse(input[1].ToString());
        }

        internal override void OnDestroy()
        {
        }

    }

    public class XHKCollectApi : ApiBaseController<XHK4_Request, XHK4_Response>
    {
        public XHKCollectApi() : base("xhk", 4)
        {

        }

        internal override void addParameterForRequest(XHK4_Request requestBase, object[] input) {
            // A non-integer room value throws FormatException here.
            requestBase.roomId = int.Parse(input[0].ToString());
        }

        internal override void OnDestroy()
        {
        }
    }


    public class XHKDoubleApi : ApiBaseController<XHK3_Request, XHK3_Response>
    {
        public XHKDoubleApi() : base("xhk", 3)
        {

        }

        internal override void addParameterForRequest(XHK3_Request requestBase, object[] input)
        {
            // Positional order is room, big, credit; big is parsed as int and credit as long.
            requestBase.roomId = input[0].ToString();
            requestBase.big = int.Parse(input[1].ToString());
            requestBase.credit = long.Parse(input[2].ToString());
        }

        internal override void OnDestroy()
        {
        }
    }

    public class XHKEnterApi : ApiBaseController<XHK0_Request, XHK0_Response>
    {
        public XHKEnterApi() : base("xhk", 0)
        {

        }

        internal override void addParameterForRequest(XHK0_Request requestBase, object[] input) {
            requestBase.moneyType = int.Parse(input[0].ToString());
        }
        internal override void OnDestroy()
        {
        
        }
    }

    /// <summary>
    /// Uses the "xhk" code with type 5, but its request and response types come from the SLO
    /// namespace.
    /// </summary>
    public class XHKMiniGameEnterApi : ApiBaseController<SLO2_Request, SLO2_Response>
    {
        public XHKMiniGameEnterApi() : base("xhk", 5)
        {

        }

        internal override void addParameterForRequest(SLO2_Request requestBase, object[] input) {
            requestBase.miniGameId = input[0].ToString();
            requestBase.roomId = int.Parse(input[1].ToString());
        }
        internal override void OnDestroy()
        {
        
        }
        /// <summary>
        /// Only the caller's handler sees the error: there is no pop-up and no view routing, so
        /// with handlerError unset the error is dropped.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage) {
            if (handlerError != null)
            {
                handlerError(errorMessage);
            }
        }
    }

    public class XHKMiniGamePlayApi : ApiBaseController<XHK6_Request, XHK6_Response>
    {
        /// <summary>
        /// Receives the reply's nested content, already deserialized; the base handler field is
        /// never called by this class.
        /// </summary>
        public OnResponse<XHKMiniGamePlayResponse> handlerPlayResponse;
        /// <summary>
        /// Called only for error code 1005, after handlerError.
        /// </summary>
        public OnResponse<ErrorMessage> handlerMiniGameTimeoutResponse;

        public XHKMiniGamePlayApi() : base("xhk", 6)
        {

        }

        internal override void addParameterForRequest(XHK6_Request requestBase, object[] input)
        {
            requestBase.miniGameId = input[0].ToString();
            requestBase.roomId = int.Parse(input[1].ToString());
            // content is sent as a string, so structured data must be serialized by the caller.
            requestBase.content = input[2].ToString();
        }

        internal override void OnDestroy()
        {

        }

        public override void HandleResponseMessage(XHK6_Response responseMessage)
        {
            // The reply's content field is itself JSON and is parsed a second time here; invalid
            // JSON throws from JsonConvert.
            XHKMiniGamePlayResponse miniGamePlayResponse = JsonConvert.DeserializeObject<XHKMiniGamePlayResponse>(responseMessage.content);
            // Invoked without a null check, so it must be assigned before a reply arrives or a
            // NullReferenceException follows.
            handlerPlayResponse(miniGamePlayResponse);
        }

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (handlerError != null)
            {
                handlerError(errorMessage);
            }
            // handlerError always runs first. Any code other than 1005 then gets an OK pop-up with
            // the server message, while 1005 skips the pop-up and calls the timeout handler.
            if (errorMessage.code != 1005)
            {
                DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", errorMessage.message, null, null, null, null);
            }
            else
            {
                // mini game timeout
                if (handlerMiniGameTimeoutResponse != null)
                {
                    handlerMiniGameTimeoutResponse(errorMessage);
                }
            }
        }
    }

    public class XHKPlayApi : ApiBaseController<XHK2_Request, XHK2_Response>
    {
        public XHKPlayApi() : base("xhk", 2)
        {

        }

        internal override void addParameterForRequest(XHK2_Request requestBase, object[] input) {
            requestBase.roomId = input[0].ToString();
            // Both bet lists are cast, not converted, so input[1] and input[2] must be List<Slot>.
            requestBase.slotBets = (System.Collections.Generic.List<Slot>) input[1];
            requestBase.slotColorBets = (System.Collections.Generic.List<Slot>)input[2];
        }

        internal override void OnDestroy()
        {
        }


        /// <summary>
        /// Unlike the "xes" play controller, no pop-up is shown; the caller's handler is the only
        /// destination.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage) {
            if (handlerError != null)
            {
                handlerError(errorMessage);
            }
        }
    }
}
