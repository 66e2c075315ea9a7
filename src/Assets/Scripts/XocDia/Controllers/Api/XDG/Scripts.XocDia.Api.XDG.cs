/*
 * Requests for the "XDG" table game. XDGApi fixes the group key and an empty OnDestroy, and each
 * subclass supplies a command number and copies a positional object[] into its request. Most
 * values are unboxed, so callers must pass exact types: boxed ints for room, seat and slot ids,
 * and boxed longs for bets. Bet, multi-bet and cancel errors go to XocDiaMainView when it exists
 * instead of to the base handler. The master request turns error code 1003 into a confirm dialog.
 * Three subclasses override GetMethodHandleName, and PlayerStandApi derives from CollectionApiBase
 * directly with the same group key.
 */
namespace Assets.Scripts.XocDia.Controllers.Api.XDG
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers;
    using Assets.Scripts.XocDia.Controllers.Entity;
    using Assets.Scripts.XocDia.Network;
    using Assets.Scripts.XocDia.Network.XDG;
    using UnityEngine;

    public class BetApi : XDGApi<XDG3_Request, Bet>
    {
        public BetApi() : base(3)
        {
        }

        /// <summary>
        /// The order is room, user, slot, bet. The user id is cast to string while the slot must be
        /// a boxed int, so swapping them throws InvalidCastException.
        /// </summary>
        internal override void addParameterForRequest(XDG3_Request request, object[] input)
        {
            request.roomId = (int)input[0];
            request.userId = (string)input[1];
            request.slotId = (int)input[2];
            request.bet = (long)input[3];
        }

        /// <summary>
        /// The base handler is never called. When no XocDiaMainView instance exists, the error is
        /// dropped without any message.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (XocDiaMainView.Instance != null)
            {
                XocDiaMainView.Instance.ShowErrorInfomation(errorMessage.message);
            }
        }
    }

    public class BuySlotApi : XDGApi<XDG23_Request, User>
    {
        public BuySlotApi() : base(7)
        {
        }

        /// <summary>
        /// Room and slot must be boxed ints, and the user id a string.
        /// </summary>
        internal override void addParameterForRequest(XDG23_Request request, object[] input)
        {
            request.roomId = (int)input[0];
            request.userId = (string)input[1];
            request.slotId = (int)input[2];
        }
    }

    public class CancelBetApi : XDGApi<XDG8_Request, CancelBetResponse>
    {
        public CancelBetApi() : base(8)
        {
        }

        internal override void addParameterForRequest(XDG8_Request request, object[] input)
        {
            request.roomId = (int)input[0];
        }

        /// <summary>
        /// Same routing as BetApi: the error shows in XocDiaMainView if present and is otherwise
        /// dropped.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (XocDiaMainView.Instance != null)
            {
                XocDiaMainView.Instance.ShowErrorInfomation(errorMessage.message);
            }
        }
    }
    public class MasterRequestApi : XDGApi<XDG10_Request, OkResponse>
    {
        public MasterRequestApi() : base(10)
        {
        }

        internal override void addParameterForRequest(XDG10_Request request, object[] input)
        {
            request.roomId = (int)input[0];
            request.seatId = (int)input[1];
        }

        /// <summary>
        /// Logs the code first. For code 1003 it hides the loading indicator and shows an OK/Cancel
        /// popup whose first callback opens TopManager's quick cash-in. Returning there keeps the
        /// base handler from also running; any other code goes to base.HandleErrorMessage.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            Debug.LogError("MessageCode: " + errorMessage.code);
            if (errorMessage.code == 1003)
            {
                Debug.LogError("Nap đê");
                DialogManager.ShowLoading(false, false);
                // string.Format with no arguments returns the text unchanged, but a message
                // containing a placeholder such as {0} throws FormatException here.
                DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK_CANCEL, "Thông báo", string.Format(errorMessage.message, new object[0]), delegate
                {
                    TopManager.Instance.ShowQuickCashIn();
                }, null, null, null);
                return;
            }
            base.HandleErrorMessage(errorMessage);

        }
    }

    public class MultiBetApi : XDGApi<XDG15_Request, MultiBet>
    {
        public MultiBetApi() : base(15)
        {
        }

        /// <summary>
        /// betInfo must already be a BetInfo[]. A List&lt;BetInfo&gt; throws InvalidCastException,
        /// because this is a reference cast.
        /// </summary>
        internal override void addParameterForRequest(XDG15_Request request, object[] input)
        {
            request.roomId = (int)input[0];
            request.userId = (string)input[1];
            request.betInfo = (BetInfo[])input[2];
        }

        /// <summary>
        /// Same routing as BetApi, so multi-bet errors never reach the base handler.
        /// </summary>
        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (XocDiaMainView.Instance != null)
            {
                XocDiaMainView.Instance.ShowErrorInfomation(errorMessage.message);
            }
        }
    }

    public class PlayerStandApi : CollectionApiBase<XDG11_Request, Player>
    {
        public PlayerStandApi() : base("XDG", 11)
        {
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// The room id is sent as text, so unlike the XDGApi builders any type works here; 12
        /// becomes "12".
        /// </summary>
        internal override void addParameterForRequest(XDG11_Request requestBase, object[] input)
        {
            requestBase.roomId = input[0].ToString();
        }
    }

    public class SeatJoinApi : XDGApi<XDG4_Request, RoomPlayer>
    {
        public SeatJoinApi() : base(4)
        {
        }

        internal override void addParameterForRequest(XDG4_Request request, object[] input)
        {
            // Room and seat are unboxed and must be boxed ints.
            request.roomId = (int)input[0];
            request.seatId = (int)input[1];
        }
    }

    public class SeatStandUpApi : XDGApi<XDG17_Request, RoomPlayer>
    {
        public SeatStandUpApi() : base(5)
        {
        }

        /// <summary>
        /// The name is PREFIX_METHOD_HANDLING plus the fixed text "UserStand", not derived from the
        /// RoomPlayer response type.
        /// </summary>
        protected override string GetMethodHandleName()
        {
            return (PREFIX_METHOD_HANDLING + "UserStand");
        }

        internal override void addParameterForRequest(XDG17_Request request, object[] input)
        {
            request.roomId = (int)input[0];
            request.seatId = (int)input[1];
        }
    }

    public class SellSlotApi : XDGApi<XDG12_Request, SellSlotResponse>
    {
        public SellSlotApi() : base(9)
        {
        }

        /// <summary>
        /// Gives the prefix followed by "SellSlotResponse". Using typeof(...).Name keeps the name
        /// in step with the class name.
        /// </summary>
        protected override string GetMethodHandleName()
        {
            return (PREFIX_METHOD_HANDLING + typeof(SellSlotResponse).Name);
        }

        internal override void addParameterForRequest(XDG12_Request request, object[] input)
        {
            // Both values must be boxed ints.
            request.roomId = (int)input[0];
            request.sellType = (int)input[1];
        }
    }

    public class SkipIDLERequestApi : XDGApi<XDG30_Request, OkResponse>
    {
        public SkipIDLERequestApi() : base(30)
        {
        }

        internal override void addParameterForRequest(XDG30_Request request, object[] input)
        {
            request.roomId = (int)input[0];
        }
    }

    public class UserBowlApi : XDGApi<XDG16_Request, OkResponse>
    {
        public UserBowlApi() : base(16)
        {
        }

        /// <summary>
        /// Returns a complete literal with no PREFIX_METHOD_HANDLING in front, unlike the other two
        /// overrides.
        /// </summary>
        protected override string GetMethodHandleName()
        {
            return "handleUserBowlResponse";
        }

        internal override void addParameterForRequest(XDG16_Request request, object[] input)
        {
            request.roomId = (int)input[0];
        }
    }

    /// <summary>
    /// Shared base for the XDG commands: subclasses pass only the command number, and the empty
    /// OnDestroy means none of them needs to override it.
    /// </summary>
    public abstract class XDGApi<T, R> : ApiBaseController<T, R> where T: RequestBase, new()
    {
        public XDGApi(int type) : base("XDG", type)
        {
        }

        internal override void OnDestroy()
        {
        }
    }
}
