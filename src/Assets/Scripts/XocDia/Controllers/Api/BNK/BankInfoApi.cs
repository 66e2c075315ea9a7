/*
 * Defines the two BNK requests. Sub-type 0 sends an empty request and gets a BankInfo holding the
 * bank and price lists. Sub-type 1 sends a user id and a price and gets back a message. Callers
 * pass arguments as an object array whose order the parameter methods fix.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.BNK
{
    public class BNK1_Request : RequestBase
    {
        public string userId { get; set; }
        public long price { get; set; }
    }
    public class BNK1_Response
    {
        public string message { get; set; }
    }
    /// <summary>
    /// Api nạp mua nạp qua ngân hàng
    /// </summary>
    public class BankTransferConfirmApi : ApiBaseController<BNK1_Request, BNK1_Response>
    {
        public BankTransferConfirmApi() : base(ApiConfig.BNK, 1)
        {
        }
        internal override void addParameterForRequest(BNK1_Request request, object[] input)
        {
            request.userId = (string)input[0];
            // The cast unboxes, so input[1] must be a boxed long; a boxed int such as 5000 throws
            // InvalidCastException.
            request.price = (long)input[1];
        }
        internal override void OnDestroy()
        {
        }
    }
    public class BankInfo
    {
        /// <summary>
        /// Danh sách ngân hàng 
        /// </summary>
        public List<Bank> banks;
        /// <summary>
        /// Danh sách giá Ring
        /// </summary>
        public List<long> prices;
    }
    public class BankTransferInfoApi : ApiBaseController<EmptyRequest, BankInfo>
    {
        public BankTransferInfoApi() : base(ApiConfig.BNK, 0)
        {
        }
        internal override void OnDestroy()
        {
        }
        internal override void addParameterForRequest(EmptyRequest request, object[] input)
        {
        }
    }
}
