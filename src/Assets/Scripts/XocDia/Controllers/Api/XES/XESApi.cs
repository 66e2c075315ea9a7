/*
 * Request controllers for the "xes" code, one per numeric type: 0 enter, 1 buy-in, 2 play, 3
 * double, 4 collect and 99 reconnect. sendRequest passes them positional arguments, which
 * addParameterForRequest copies into the typed request before it is sent. The base controller then
 * routes replies and errors through the overridable Handle methods.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.XES;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers.Api.XES
{
    /// <summary>
    /// Fixes the code to "xes" so a subclass supplies only its type number; addParameterForRequest
    /// stays abstract and must still be implemented.
    /// </summary>
    public abstract class XESApi<T, R> : ApiBaseController<T, R> where T: RequestBase, new() {
        public XESApi(int type): base("xes", type) {

        }

        internal override void OnDestroy()
        {

        }
    }

    public class XESBuyInApi : ApiBaseController<XES1_Request, XES1_Response>
    {
        public XESBuyInApi() : base("xes", 1)
        {

        }

        internal override void addParameterForRequest(XES1_Request requestBase, object[] input) {
            // roomId goes out as a string here, while the collect request parses it to an int;
            // argument order is room, then price.
            requestBase.roomId = input[0].ToString();
            // long.Parse accepts amounts beyond int range; a non-numeric value throws
            // FormatException before anything is sent.
            requestBase.creditPrice = long.Parse(input[1].ToString());
        }

        internal override void OnDestroy()
        {
        }

    }

    public class XESCollectApi : ApiBaseController<XES4_Request, XES4_Response>
    {
        public XESCollectApi() : base("xes", 4)
        {

        }

        internal override void addParameterForRequest(XES4_Request requestBase, object[] input) {
            // A non-integer room value such as "12a" throws FormatException here.
            requestBase.roomId = int.Parse(input[0].ToString());
        }

        internal override void OnDestroy()
        {
        }
    }


    public class XESDoubleApi : ApiBaseController<XES3_Request, XES3_Response>
    {
        public XESDoubleApi() : base("xes", 3)
        {

        }

        internal override void addParameterForRequest(XES3_Request requestBase, object[] input)
        {
            // Arguments are positional: room, big, credit; swapping them either mis-assigns values
            // or fails to parse.
            requestBase.roomId = input[0].ToString();
            requestBase.big = int.Parse(input[1].ToString());
            requestBase.credit = long.Parse(input[2].ToString());
        }

        internal override void OnDestroy()
        {
        }
    }

    public class XESEnterApi : ApiBaseController<XES0_Request, XES0_Response>
    {
        public XESEnterApi() : base("xes", 0)
        {

        }

        internal override void addParameterForRequest(XES0_Request requestBase, object[] input) {
            requestBase.moneyType = int.Parse(input[0].ToString());
        }
        internal override void OnDestroy()
        {

        }
    }

    public class XESPlayApi : ApiBaseController<XES2_Request, XES2_Response>
    {
        public XESPlayApi() : base("xes", 2)
        {

        }

        internal override void addParameterForRequest(XES2_Request requestBase, object[] input) {
            requestBase.roomId = input[0].ToString();
            // This is a direct cast, not a parse, so input[1] must already be a List<Slot>; any
            // other type throws InvalidCastException.
            requestBase.slotBets = (System.Collections.Generic.List<Slot>) input[1];
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// Replaces the view-level error routing with an OK pop-up plus the caller's handler, so
        /// the error reaches both; the handler's own dialog (the cash-in offer) comes last, on top.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage) {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", errorMessage.message, null, null, null, null);
            // Without a caller handler, only the pop-up appears, and the base view routing is
            // skipped either way.
            if (handlerError != null)
            {
                handlerError(errorMessage);
            }
        }
    }

    /// <summary>
    /// The reply is parsed as XES0_Response, the same shape the enter call receives.
    /// </summary>
    public class XESReconnectApi : ApiBaseController<XES99_Request, XES0_Response>
    {
        public XESReconnectApi() : base("xes", 99)
        {

        }

        internal override void addParameterForRequest(XES99_Request requestBase, object[] input)
        {
            // Unboxing requires a boxed int: a long or a numeric string throws
            // InvalidCastException, unlike the Parse-based siblings.
            int roomId = (int) input[0];
            requestBase.roomId = roomId;
        }

        internal override void OnDestroy()
        {
        }
    }



}
