/*
 * Request builders for the "slo" command group, one class per command number (0, 1, 2, 3 and 99),
 * each passing "slo" and its number to ApiBaseController. Each class copies a positional object[]
 * into its request fields in addParameterForRequest. SLOMiniGamePlayApi also routes replies: the
 * response carries a miniGameId and a JSON string, and the id picks which of four typed handler
 * fields receives the decoded payload. Those handler fields must be set before replies arrive,
 * because a reply whose handler is null is never decoded. Error handling differs: two classes
 * forward the error and then show a popup, SLOPlayApi only forwards it, and the enter and
 * reconnect classes keep the base behaviour.
 */
namespace Assets.Scripts.XocDia.Controllers.Api.SLO
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers;
    using Assets.Scripts.XocDia.Network.SLO;
    using Newtonsoft.Json;

    public class SLOEnterApi : ApiBaseController<SLO0_Request, SLO0_Response>
    {
        public SLOEnterApi() : base("slo", 0)
        {
        }

        /// <summary>
        /// input[0] may be any object whose text parses as an int, so 1 and "1" both work. input[1]
        /// is turned to text. A null element throws NullReferenceException, and non-numeric text
        /// throws FormatException.
        /// </summary>
        internal override void addParameterForRequest(SLO0_Request requestBase, object[] input)
        {
            requestBase.moneyType = int.Parse(input[0].ToString());
            requestBase.subGameId = input[1].ToString();
        }

        internal override void OnDestroy()
        {
        }
    }

    public class SLOMiniGameEnterApi : ApiBaseController<SLO2_Request, SLO2_Response>
    {
        public SLOMiniGameEnterApi() : base("slo", 2)
        {
        }

        /// <summary>
        /// The mini-game id comes first, then the room id. The room id goes through int.Parse, so 5
        /// and "5" are both accepted.
        /// </summary>
        internal override void addParameterForRequest(SLO2_Request requestBase, object[] input)
        {
            requestBase.miniGameId = input[0].ToString();
            requestBase.roomId = int.Parse(input[1].ToString());
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// The popup is shown after the forwarded handler and whether or not a handler is set, so
        /// every error reaches the user.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (this.handlerError != null)
            {
                this.handlerError(errorMessage);
            }
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", errorMessage.message, null, null, null, null);
        }
    }

    public class SLOMiniGamePlayApi : ApiBaseController<SLO3_Request, SLO3_Response>
    {
        /// <summary>
        /// Callers set these fields. Each one receives the decoded content for a single miniGameId,
        /// and leaving a field null drops that id's replies without decoding them.
        /// </summary>
        public Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate.OnResponse<SLOOpenTreasure_Response> handlerOpenTreasure;
        public Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate.OnResponse<SLOSlotSpin_Response> handlerSlotSpin;

        public Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate.OnResponse<SLODouble_Response> handlerDouble;

        public Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate.OnResponse<SLOVQMMSpin_Response> handlerVQMMSpin;
        public SLOMiniGamePlayApi() : base("slo", 3)
        {
        }

        /// <summary>
        /// The content is sent as the ToString text of input[2], whatever its type.
        /// </summary>
        internal override void addParameterForRequest(SLO3_Request requestBase, object[] input)
        {
            requestBase.miniGameId = input[0].ToString();
            requestBase.roomId = int.Parse(input[1].ToString());
            requestBase.content = input[2].ToString();
        }

        internal override void OnDestroy()
        {
        }

        public override void HandleResponseMessage(SLO3_Response responseMessage)
        {
            // Ids are compared as exact strings, so "1" matches but "01" does not. Ids outside
            // "0", "1", "2" and "4", such as "3", match no case and are ignored.
            switch (responseMessage.miniGameId)
            {
                case "0":
                    if (this.handlerOpenTreasure != null)
                    {
                        // Deserialization runs only when a handler exists. Malformed content makes
                        // JsonConvert throw here, inside the response path.
                        SLOOpenTreasure_Response SLOOpenTreasure_Response = JsonConvert.DeserializeObject<SLOOpenTreasure_Response>(responseMessage.content);
                        handlerOpenTreasure(SLOOpenTreasure_Response);
                    }
                    break;
                case "1":
                    if (this.handlerSlotSpin != null)
                    {
                        SLOSlotSpin_Response SLOSlotSpin_Response = JsonConvert.DeserializeObject<SLOSlotSpin_Response>(responseMessage.content);
                        handlerSlotSpin(SLOSlotSpin_Response);
                    }
                    break;
                case "2":
                    if (this.handlerDouble != null)
                    {
                        SLODouble_Response SLODouble_Response = JsonConvert.DeserializeObject<SLODouble_Response>(responseMessage.content);
                        handlerDouble(SLODouble_Response);
                    }
                    break;
                case "4":
                    if (this.handlerVQMMSpin != null)
                    {
                        SLOVQMMSpin_Response SLOVQMMSpin_Response = JsonConvert.DeserializeObject<SLOVQMMSpin_Response>(responseMessage.content);
                        handlerVQMMSpin(SLOVQMMSpin_Response);
                    }
                    break;
            }
        }

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (this.handlerError != null)
            {
                this.handlerError(errorMessage);
            }
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", errorMessage.message, null, null, null, null);
        }
    }

    public class SLOPlayApi : ApiBaseController<SLO1_Request, SLO1_Response>
    {
        public SLOPlayApi() : base("slo", 1)
        {
        }

        internal override void addParameterForRequest(SLO1_Request requestBase, object[] input)
        {
            // input[0] must already be a List<int> or null. An int[] throws InvalidCastException,
            // because this is a reference cast, not a conversion.
            requestBase.lines = (System.Collections.Generic.List<int>)input[0];
            requestBase.roomId = input[1].ToString();
            requestBase.oneLinePrice = int.Parse(input[2].ToString());
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// This only forwards to handlerError and shows no popup, so without a handler the error is
        /// not visible to the user.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (this.handlerError != null)
            {
                this.handlerError(errorMessage);
            }
        }
    }

    /// <summary>
    /// A reconnect replies with the same SLO0_Response type as SLOEnterApi, so one handler shape
    /// serves both.
    /// </summary>
    public class SLOReconnectApi : ApiBaseController<SLO99_Request, SLO0_Response>
    {
        public SLOReconnectApi() : base("slo", 99)
        {
        }

        internal override void addParameterForRequest(SLO99_Request requestBase, object[] input)
        {
            // This unboxes, so input[0] must be a boxed int. A long or the string "5" throws
            // InvalidCastException, unlike the int.Parse used by the other SLO builders.
            requestBase.roomId = (int)input[0];
        }

        internal override void OnDestroy()
        {
        }
    }
}
