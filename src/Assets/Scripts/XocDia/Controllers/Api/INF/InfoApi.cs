/*
 * Groups the INF requests by sub-type. Sub-type 0 loads a User for a user id, 2 updates profile
 * fields, 3 changes a password with a secondary password, 4 lists INF4_Response entries, and 5
 * lists Bank entries. UpdateInfoApi differs from the rest by taking a whole INF2_Request as
 * input[0] and copying across only the fields that are set.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.INF;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers.Api.INF
{
    /// <summary>
    /// Asks INF sub-type 5 for a Bank collection. It is separate from BankTransferInfoApi under
    /// BNK, which returns banks together with prices.
    /// </summary>
    public class BankInfoApi : CollectionApiBase<EmptyRequest, Bank>
    {
        public BankInfoApi() : base(ApiConfig.INF, 5)
        {

        }

        internal override void OnDestroy()
        {
           
        }

        internal override void addParameterForRequest(EmptyRequest request, object[] input)
        {
         
        }
    }
    public class ChangePassApi : ApiBaseController<INF3_Request, Network.OkResponse>
    {
        public ChangePassApi() : base(ApiConfig.INF, 3)
        {
        }

        internal override void OnDestroy()
        {
            
        }

        internal override void addParameterForRequest(INF3_Request request, object[] input)
        {
            // Both inputs are converted with ToString, so input[0] and input[1] must be non-null
            // or a NullReferenceException is thrown.
            request.password = input[0].ToString();
            request.secretPass = input[1].ToString();
        }
    }

    public class InfoApi : ApiBaseController<INF0_Request, User>
    {
        public InfoApi() : base(ApiConfig.INF, 0)
        {
        }

        internal override void OnDestroy()
        {
            
        }

        internal override void addParameterForRequest(INF0_Request request, object[] input)
        {
            request.userId = (string)input[0];
        }
    }

    public class RandomUserApi : CollectionApiBase<EmptyRequest, INF4_Response>
    {
        public RandomUserApi() : base(ApiConfig.INF, 4)
        {

        }

        internal override void OnDestroy()
        {

        }

        internal override void addParameterForRequest(EmptyRequest request, object[] input)
        {

        }
    }


    public class UpdateInfoApi : ApiBaseController<INF2_Request, Network.OkResponse>
    {
        public UpdateInfoApi() : base(ApiConfig.INF, 2)
        {
        }

        internal override void OnDestroy()
        {
            
        }

        internal override void addParameterForRequest(INF2_Request request, object[] input)
        {
            // The cast requires input[0] to be an INF2_Request. Each string field below is copied
            // only when it is neither null nor empty, so omitted fields keep whatever value
            // request already holds.
            INF2_Request inData = (INF2_Request)input[0];
            // For example, an input with only displayName set copies displayName alone. An empty
            // string can never be used to clear a field through this method.
            if (!string.IsNullOrEmpty(inData.password))
            {
                request.password = inData.password;
            }
            if (!string.IsNullOrEmpty(inData.newPassword))
            {
                request.newPassword = inData.newPassword;
            }
            if (!string.IsNullOrEmpty(inData.phone))
            {
                request.phone = inData.phone;
            }
            if (!string.IsNullOrEmpty(inData.email))
            {
                request.email = inData.email;
            }
            if (!string.IsNullOrEmpty(inData.avatar))
            {
                request.avatar = inData.avatar;
            }
            if (!string.IsNullOrEmpty(inData.displayName))
            {
                request.displayName = inData.displayName;
            }
            if (!string.IsNullOrEmpty(inData.bankId))
            {
                request.bankId = inData.bankId;
            }
            if (!string.IsNullOrEmpty(inData.bankAccount))
            {
                request.bankAccount = inData.bankAccount;
            }
            if (!string.IsNullOrEmpty(inData.bankAccountName))
            {
                request.bankAccountName = inData.bankAccountName;
            }
            if (!string.IsNullOrEmpty(inData.bankBranchName))
            {
                request.bankBranchName = inData.bankBranchName;
            }
        }
    }
}
