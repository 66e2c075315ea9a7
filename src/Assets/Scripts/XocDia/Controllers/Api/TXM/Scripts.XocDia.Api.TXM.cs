/*
 * Builds requests for the "TXM" group, whose key is upper case unlike the lower-case keys of most
 * other groups. Command 0 sends a room id. Command 99 sends the same room id with identical
 * request and response types. Command 3 places a bet. Command 7 fetches a TXMHistory collection
 * with no parameters.
 */
namespace Assets.Scripts.XocDia.Controllers.Api.TXM
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers;
    using Assets.Scripts.XocDia.Controllers.Entity;
    using Assets.Scripts.XocDia.Network.TXM;
    using Assets.Scripts.XocDia.Network.XDG;

    public class TXMBetApi : ApiBaseController<TXM3_Request, TXM3_Response>
    {
        public TXMBetApi() : base("TXM", 3)
        {
        }

        /// <summary>
        /// Five values in order: room, slot, user, bet, moneyType. All but userId are unboxed, so
        /// the bet must be a boxed long such as 5000L and the other three must be boxed ints.
        /// </summary>
        internal override void addParameterForRequest(TXM3_Request requestBase, object[] input)
        {

            requestBase.roomId = (int)input[0];
            requestBase.slotId = (int)input[1];
            requestBase.userId = input[2].ToString();
            requestBase.bet = (long)input[3];
            requestBase.moneyType = (int)input[4];
        }

        internal override void OnDestroy()
        {
        }
    }

    public class TXMEnterApi : ApiBaseController<TXM0_Request, TXM0_Response>
    {
        public TXMEnterApi() : base("TXM", 0)
        {
        }

        internal override void addParameterForRequest(TXM0_Request requestBase, object[] input)
        {
            // input[0] must be a boxed int. A string room id throws InvalidCastException.
            int roomId = (int)input[0];
            requestBase.roomId = roomId;
        }

        internal override void OnDestroy()
        {
        }
    }

    public class TXMHistoryApi : CollectionApiBase<EmptyRequest, TXMHistory>
    {
        public TXMHistoryApi() : base("TXM", 7)
        {
        }

        internal override void addParameterForRequest(EmptyRequest requestBase, object[] input)
        {
        }

        internal override void OnDestroy()
        {
        }
    }

    /// <summary>
    /// Differs from TXMEnterApi only in command number 99; the request body is identical.
    /// </summary>
    public class TXMReconnectApi : ApiBaseController<TXM0_Request, TXM0_Response>
    {
        public TXMReconnectApi() : base("TXM", 99)
        {
        }

        internal override void addParameterForRequest(TXM0_Request requestBase, object[] input)
        {
            int roomId = (int)input[0];
            requestBase.roomId = roomId;
        }

        internal override void OnDestroy()
        {
        }
    }
}
