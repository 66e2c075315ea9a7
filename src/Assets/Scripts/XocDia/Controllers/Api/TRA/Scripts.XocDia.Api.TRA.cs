/*
 * Request builders for the "tra" command group, numbered 0 to 12. They cover card details (pin,
 * serial, type and price), signed data (with a signature for command 1), a card-type list,
 * denomination and exchange lists, cash-in history, an exchange by id, an SMS config fetch, a VIP
 * list, a VIP id request and a transfer between users. Classes on ApiBaseController are typed on
 * one response object; classes on CollectionApiBase are typed on an element type such as MenhGia
 * or Vip. The Request and Response namespaces hold the plain payload classes these builders fill.
 */
namespace Assets.Scripts.XocDia.Controllers.Api.TRA
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers;
    using Assets.Scripts.XocDia.Controllers.Entity;
    using Assets.Scripts.XocDia.Network;
    using Assets.Scripts.XocDia.Network.CRT;
    using Assets.Scripts.XocDia.Network.TRA;
    using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
    using Newtonsoft.Json;
    using UnityEngine;
    using UnityEngine.Events;

    public class CashInExchangeApi : ApiBaseController<Request.CashInExchangeRequest, Response.CashInExchangeResponse>
    {
        public CashInExchangeApi() : base("tra", 10)
        {
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// input[0] must be a string or null, and input[1] a boxed int. Other types throw
        /// InvalidCastException.
        /// </summary>
        internal override void addParameterForRequest(Request.CashInExchangeRequest request, object[] input)
        {
            request.userId = (string)input[0];
            request.id = (int)input[1];
        }
    }

    public class CashInExchangeCollectionApi : CollectionApiBase<Request.CashInExchangeCollectionRequest, MenhGia>
    {
        public CashInExchangeCollectionApi() : base("tra", 9)
        {
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// Only the user id is sent, cast directly from input[0].
        /// </summary>
        internal override void addParameterForRequest(Request.CashInExchangeCollectionRequest collectionRequest, object[] input)
        {
            collectionRequest.userId = (string)input[0];
        }
    }

    public class CashInHistoryApi : CollectionApiBase<Request.CashInRequest, CashInHistory>
    {
        public CashInHistoryApi() : base("tra", 5)
        {
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// Only the user id is sent. A non-string value throws InvalidCastException.
        /// </summary>
        internal override void addParameterForRequest(Request.CashInRequest request, object[] input)
        {
            request.userId = (string)input[0];
        }
    }

    public class CashTransferApi : ApiBaseController<TRA12_Request, OkResponse>
    {
        public CashTransferApi() : base("tra", 12)
        {
        }

        /// <summary>
        /// money is parsed as an int and then widened to the long property. "2147483648" therefore
        /// throws OverflowException even though the property could hold it. The description is the
        /// ToString text of input[2].
        /// </summary>
        internal override void addParameterForRequest(TRA12_Request requestBase, object[] input)
        {
            requestBase.userId = input[0].ToString();
            requestBase.displayName = input[0].ToString();
            requestBase.money = int.Parse(input[1].ToString());
            requestBase.description = input[2].ToString();
        }

        internal override void OnDestroy()
        {
        }
    }

    /// <summary>
    /// CashTransferApi fills all four properties on every call.
    /// </summary>
    public class TRA12_Request : RequestBase
    {
        public string displayName { get; set; }

        public string userId { get; set; }

        public long money { get; set; }

        public string description { get; set; }
    }

    public class CollectionCardTypeApi : CollectionApiBase<TRA3_Request, CardType>
    {
        public CollectionCardTypeApi() : base("tra", 3)
        {
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// Ignores input entirely and always sends the fixed os value "android".
        /// </summary>
        internal override void addParameterForRequest(TRA3_Request request, object[] input)
        {
            request.os = "android";
        }
    }

    public class CollectionMenhGiaTheApi : CollectionApiBase<Request.MenhGiaRequest, MenhGia>
    {
        public CollectionMenhGiaTheApi() : base("tra", 4)
        {
        }

        internal override void OnDestroy()
        {
        }

        /// <summary>
        /// The type goes through int.Parse, so 2 and "2" both work. The user id is any object's
        /// text.
        /// </summary>
        internal override void addParameterForRequest(Request.MenhGiaRequest request, object[] input)
        {
            request.userId = input[0].ToString();
            request.type = int.Parse(input[1].ToString());
        }
    }
}

namespace Assets.Scripts.XocDia.Controllers.Api.TRA.Request
{
    using Assets.Scripts.Core.Network;

    public class CashInExchangeCollectionRequest : RequestBase
    {
        public string userId { get; set; }
    }

    public class CashInExchangeRequest : RequestBase
    {
        public string userId { get; set; }

        public int id { get; set; }
    }

    public class CashInRequest : RequestBase
    {
        public string userId { get; set; }
    }

    public class MenhGiaRequest : RequestBase
    {
        public string userId { get; set; }

        public int type { get; set; }
    }

    /// <summary>
    /// VipReceiveApi copies this id from a boxed int.
    /// </summary>
    public class VipReceiveRequest : RequestBase
    {
        public int id { get; set; }
    }
}

namespace Assets.Scripts.XocDia.Controllers.Api.TRA.Response
{
    /// <summary>
    /// The message text of an exchange reply; this is the response type of CashInExchangeApi.
    /// </summary>
    public class CashInExchangeResponse
    {
        public string message;
    }
}

namespace Assets.Scripts.XocDia.Controllers.Api.TRA
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers;
    using Assets.Scripts.XocDia.Controllers.Api.Ping;
    using Assets.Scripts.XocDia.Controllers.Entity;
    using Assets.Scripts.XocDia.Network.CRT;
    using Assets.Scripts.XocDia.Network.TRA;
    using Newtonsoft.Json;
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>
    /// Command 6 with no parameters. Because the request type is EmptyEntity, there is nothing for
    /// addParameterForRequest to fill.
    /// </summary>
    public class SmsListApi : ApiBaseController<EmptyEntity, SmsConfig>
    {
        public SmsListApi() : base("tra", 6)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(EmptyEntity request, object[] input)
        {
        }
    }

    public class TRACadApi : ApiBaseController<TRA0_Request, TRA_Response>
    {
        public TRACadApi() : base("tra", 0)
        {
        }

        /// <summary>
        /// Five positional values in this order: user id, pin, serial, card type, price. Only the
        /// price is parsed, so "50000" and 50000 are both accepted, while "50,000" throws
        /// FormatException.
        /// </summary>
        internal override void addParameterForRequest(TRA0_Request requestBase, object[] input)
        {
            requestBase.userId = input[0].ToString();
            requestBase.pin = input[1].ToString();
            requestBase.serial = input[2].ToString();
            requestBase.cardType = input[3].ToString();
            requestBase.cardPrice = int.Parse(input[4].ToString());
        }

        internal override void OnDestroy()
        {
        }
    }

    public class TRAAndroidApi : ApiBaseController<TRA1_Request, TRA_Response>
    {
        public TRAAndroidApi() : base("tra", 1)
        {
        }

        /// <summary>
        /// Same layout as TRAIOSApi plus a signature in input[2]. All three values go through
        /// ToString, so a null element throws NullReferenceException.
        /// </summary>
        internal override void addParameterForRequest(TRA1_Request requestBase, object[] input)
        {
            requestBase.userId = input[0].ToString();
            requestBase.signedData = input[1].ToString();
            requestBase.signature = input[2].ToString();
        }

        internal override void OnDestroy()
        {
        }
    }

    public class TRAIOSApi : ApiBaseController<TRA2_Request, TRA_Response>
    {
        public TRAIOSApi() : base("tra", 2)
        {
        }

        /// <summary>
        /// Sends the user id and signed data as text, with no signature field.
        /// </summary>
        internal override void addParameterForRequest(TRA2_Request requestBase, object[] input)
        {
            requestBase.userId = input[0].ToString();
            requestBase.signedData = input[1].ToString();
        }

        internal override void OnDestroy()
        {
        }
    }

    /// <summary>
    /// Command 7 with no parameters, typed on Vip elements. VipReceiveApi sends a single id under
    /// command 8.
    /// </summary>
    public class VipApi : CollectionApiBase<EmptyEntity, Vip>
    {
        public VipApi() : base("tra", 7)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(EmptyEntity request, object[] input)
        {
        }
    }

    public class VipReceiveApi : ApiBaseController<Request.VipReceiveRequest, VipReceiveResponse>
    {
        public VipReceiveApi() : base("tra", 8)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(Request.VipReceiveRequest request, object[] input)
        {
            // The id is unboxed, so a boxed long throws InvalidCastException.
            request.id = (int)input[0];
        }
    }

    /// <summary>
    /// No fields; any data in the reply has nowhere to land in this type.
    /// </summary>
    public class VipReceiveResponse
    {
    }
}
