/*
 * Groups the CAS requests. BaseCashOutApi fixes the CAS code and an empty OnDestroy, so its
 * subclasses only pick a sub-type and map the input array: 1 lists items for a user, 2 fetches
 * detail for one item id, and 3 confirms with card type, value and amount. The history request,
 * sub-type 0, derives straight from CollectionApiBase and passes the CAS code itself.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.CAS
{
    /// <summary>
    /// CashOutConfirmApi and CashOutDetailApi do not override OnDestroy, so they use the empty one
    /// here.
    /// </summary>
    public abstract class BaseCashOutApi<T, R> : ApiBaseController<T, R> where T : RequestBase, new()
    {
        public BaseCashOutApi(int type) : base(ApiConfig.CAS, type)
        {
        }

        internal override void OnDestroy()
        {
        }
    }

    public class CashOutListReponse
    {
        public List<IAPCard> data;

        public int remainingTime { get; set; }
    }

    public class ListCashOutApi : BaseCashOutApi<CashOutRequest, CashOutListReponse>
    {
        public ListCashOutApi() : base(1)
        {
        }
        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(CashOutRequest request, object[] input)
        {
            request.userId = (string)input[0];
        }
    }


    public class CashOutConfirmRequest : RequestBase
    {
        public string userId { get; set; }

        public string cardType { get; set; }


        public int cardValue { get; set; }

        public int amount { get; set; }
    }
    public class CashOutConfirmRespone
    {

        public string message { get; set; }
    }
    public class CashOutConfirmApi : BaseCashOutApi<CashOutConfirmRequest, CashOutConfirmRespone>
    {
        public CashOutConfirmApi() : base(3)
        {
        }



        /// <summary>
        /// The order is userId, cardType, cardValue, amount. input[2] and input[3] are unboxed, so
        /// they must be boxed int values; a long, or a string such as "50", throws
        /// InvalidCastException.
        /// </summary>
        internal override void addParameterForRequest(CashOutConfirmRequest request, object[] input)
        {
            request.userId = (string)input[0];
            request.cardType = (string)input[1];
            request.cardValue = (int)input[2];
            request.amount = (int)input[3];
        }


    }


    public class CashOutDetailResponse
    {
        public List<string> type { get; set; }

        public int money { get; set; }

        public int cost { get; set; }

        public int max { get; set; }
    }
    public class CashOutDetailApi : BaseCashOutApi<CashOutRequest, CashOutDetailResponse>
    {
        public CashOutDetailApi() : base(2)
        {
        }

        /// <summary>
        /// CashOutRequest is shared with the list and history requests, which set only userId and
        /// leave id unset.
        /// </summary>
        internal override void addParameterForRequest(CashOutRequest request, object[] input)
        {
            request.userId = (string)input[0];
            request.id = (int)input[1];
        }
    }

    public class CashOutRequest : RequestBase
    {
        public string userId { get; set; }
        public int id { get; set; }
    }

    public class CashOutHistory
    {

        public string cardType { get; set; }

        public int amount { get; set; }

        public int money { get; set; }
        public string pin { get; set; }
        public string serial { get; set; }
        public long created { get; set; }
    }


    /// <summary>
    /// Derives from CollectionApiBase rather than BaseCashOutApi, so it passes the CAS code itself
    /// with sub-type 0 and returns CashOutHistory rows as a collection.
    /// </summary>
    public class CashOutHistoryApi : CollectionApiBase<CashOutRequest, CashOutHistory>
    {
        public CashOutHistoryApi() : base(ApiConfig.CAS, 0)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(CashOutRequest request, object[] input)
        {
            request.userId = (string)input[0];
        }
    }
}
