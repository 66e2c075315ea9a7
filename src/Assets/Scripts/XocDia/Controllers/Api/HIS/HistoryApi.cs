/*
 * Declares three history pieces. HistoryApi asks HIS sub-type 0 for HIS0_Response rows,
 * LhoHistoryApi asks sub-type 7 for LhoHistoryResponse rows, and LhoHistoryResponse is that row
 * shape. Both APIs read the same three inputs in the same order: user id, game id, then money
 * type.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.HIS;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Controllers.Api.HIS
{
    public class HistoryApi : CollectionApiBase<HIS0_Request, HIS0_Response>
    {
        public HistoryApi() : base(ApiConfig.HIS, 0)
        {
        }

        internal override void addParameterForRequest(HIS0_Request requestBase, object[] input)
        {
            //HIS request
            string userID=(string)input[0];
            string gameID= (string)input[1];
            // int.Parse over ToString accepts a boxed int or its text, so 1 and "1" both give 1;
            // other text throws FormatException.
            int moneyType = int.Parse(input[2].ToString());
            requestBase.userId = userID;
            requestBase.gameId = gameID;
            requestBase.moneyType = moneyType;
        }

        internal override void OnDestroy()
        {
        }
    }
}


/// <summary>
/// Declared outside any namespace, so it and LhoHistoryResponse are referenced without a using
/// directive.
/// </summary>
public class LhoHistoryApi : CollectionApiBase<Assets.Scripts.XocDia.Network.HIS.HIS0_Request, LhoHistoryResponse>
{
    public LhoHistoryApi() : base(ApiConfig.HIS, 7)
    {
    }

    internal override void addParameterForRequest(Assets.Scripts.XocDia.Network.HIS.HIS0_Request requestBase, object[] input)
    {
        //HIS request
        string userID = (string)input[0];
        string gameID = (string)input[1];
        int moneyType = int.Parse(input[2].ToString());
        requestBase.userId = userID;
        requestBase.gameId = gameID;
        requestBase.moneyType = moneyType;
    }

    internal override void OnDestroy()
    {
    }
}

public class LhoHistoryResponse
{
    public List<MyBet> bets { get; set; }

    public int created { get; set; }

    public string roundId { get; set; }

    public long total { get; set; }

    public long refund { get; set; }

    public List<string[]> results { get; set; }
}
