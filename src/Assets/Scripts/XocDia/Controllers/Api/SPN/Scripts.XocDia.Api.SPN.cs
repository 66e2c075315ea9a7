/*
 * Request builders for the "spn" group. Command 0 sends no parameters, command 3 sends a room id
 * and a bet, and command 99 sends a room id and replies with the same SPN0_Response as command 0.
 * Each builder reads its values from a positional object[].
 */
namespace Assets.Scripts.XocDia.Controllers.Api.SPN
{
    using Assets.Scripts.Core.Network;
        using Assets.Scripts.XocDia.Controllers;
        using Assets.Scripts.XocDia.Controllers.Entity;
        using Assets.Scripts.XocDia.Network.SPN;

    public class SPNBetApi : ApiBaseController<SPN3_Request, SPN3_Response>
    {
        public SPNBetApi() : base("spn", 3)
        {
        }

        /// <summary>
        /// Both values are unboxed: input[0] must be a boxed int and input[1] a boxed long. Passing
        /// 1000 instead of 1000L throws InvalidCastException.
        /// </summary>
        internal override void addParameterForRequest(SPN3_Request requestBase, object[] input)
        {
            requestBase.roomId = (int)input[0];
            requestBase.bet = (long)input[1];
        }

        /// <summary>
        /// Only forwards to handlerError. With no handler set, the error goes no further.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (this.handlerError != null)
            {
                this.handlerError(errorMessage);
            }
        }

        internal override void OnDestroy()
        {
        }
    }

    public class SPNEnterApi : ApiBaseController<EmptyRequest, SPN0_Response>
    {
        public SPNEnterApi() : base("spn", 0)
        {
        }

        internal override void addParameterForRequest(EmptyRequest requestBase, object[] input)
        {
        }

        internal override void OnDestroy()
        {
        }
    }

    public class SPNReconnectApi : ApiBaseController<SPN99_Request, SPN0_Response>
    {
        public SPNReconnectApi() : base("spn", 99)
        {
        }

        internal override void addParameterForRequest(SPN99_Request requestBase, object[] input)
        {
            // The room id must be a boxed int. Any other type throws InvalidCastException.
            int roomId = (int)input[0];
            requestBase.roomId = roomId;
        }

        internal override void OnDestroy()
        {
        }
    }
}
