/*
 * Holds the request and reply shapes for several kinds of round history. HIS0_Response lists
 * per-slot MyBet entries with long totals, a refund and integer results. HIS1_Response carries a
 * round whose RoundMasterInfo holds SlotItem totals, plus a BuySlot. HIS2 pairs a round-specific
 * request with tai and xiu lists of TXMBetSlot, HIS3 holds a record with string results, and in
 * HIS6 each result holds a HIS6Gift. Each request type adds public fields to RequestBase.
 */
using Assets.Scripts.Core.Network;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.HIS
{
    public class MyBet
    {
        /// <summary>
        /// Pairs a slot id with the long amount bet on it.
        /// </summary>
        public int slotId { get; set; }
        public long bet { get; set; }
    }
    public class HIS0_Response
    {
        public List<MyBet> bets { get; set; }
        public int created { get; set; }

        public string roundId { get; set; }
        /// <summary>
        /// total and refund are longs, matching the long bet amounts in MyBet.
        /// </summary>
        public long total { get; set; }
        public long refund { get; set; }
        public List<int> results { get; set; }

        public BuySlot buySlot { get; set; }

    }

    public class BuySlot
    {
        public int slotId { get; set; }
        public long totalBet { get; set; }
    }
    public class SlotItem
    {
        public int slotId { get; set; }
        /// <summary>
        /// SlotItem.total is an int, unlike BuySlot.totalBet, which is a long, so a slot total
        /// above 2,147,483,647 does not fit here.
        /// </summary>
        public int total { get; set; }
    }
    public class RoundMasterInfo
    {
        public string roundId { get; set; }
        public string masterId { get; set; }
        public List<SlotItem> slotItems { get; set; }
        /// <summary>
        /// masterWin is also an int, with the same 2,147,483,647 ceiling.
        /// </summary>
        public int masterWin { set; get; }
    }
    public class HIS1_Response
    {
        /// <summary>
        /// _id is a separate string from roundId, and the type keeps both.
        /// </summary>
        public string _id { get; set; }
        public string roundId { get; set; }
        public string masterId { get; set; }
        public int moneyType { get; set; }
        public RoundMasterInfo roundMasterInfo { get; set; }
        public int date { set; get; }
        public int created { get; set; }
        public List<int> results { get; set; }
        public BuySlot buySlot { get; set; }

    }
    public static class HIS1_ResponseExtension
    {
        public static List<HIS0_Response> GetHistory0(this List<HIS1_Response> lst)
        {
            var l = new List<HIS0_Response>();
            return l;
        }
    }
    /// <summary>
    /// Has the user, game and money-type fields of HIS0_Request plus a roundId.
    /// </summary>
    public class HIS2_Request : RequestBase
    {
        public string userId;
        public string gameId;
        public string roundId;
        public int moneyType;
    }

    public class TXMBetSlot
    {
        public long bet { get; set; }
        public long refund { get; set; }
        public int timeCreated { get; set; }
        public string displayName { get; set; }
    }
    public class HIS2_Response
    {
        public int created { get; set; }
        public int date { get; set; }
        public List<int> results { get; set; }
        /// <summary>
        /// tai and xiu each list TXMBetSlot entries, and each entry holds its own bet, refund,
        /// creation time and display name.
        /// </summary>
        public List<TXMBetSlot> tai { get; set; }
        public List<TXMBetSlot> xiu { get; set; }
        public string roundId { get; set; }
    }

    public class HIS3_Request : RequestBase
    {
        public string userId;
        public string gameId;
        public int moneyType;
    }
    public class HIS3_Response
    {
        public int created { get; set; }
        /// <summary>
        /// HIS3 results are strings, unlike the integer results of the other history replies.
        /// </summary>
        public List<string> results { get; set; }
        public long winMoney { get; set; }
        public long bet { get; set; }
        public long payHu { get; set; }
    }
    public class HIS6_Request : RequestBase
    {
        public string userId;
        public string gameId;
    }
    public class HIS6Gift
    {
        public int type { set; get; }
        public int value { set; get; }
        public string description { set; get; }
    }
    public class HIS6Result
    {
        public int index { set; get; }
        public int type { set; get; }
        public HIS6Gift gift { set; get; }
    }
    public class HIS6_Response
    {
        public int created { get; set; }
        public string roundId { get; set; }
        /// <summary>
        /// bets is typed as object, so its elements come with no fixed shape and must be cast or
        /// inspected before use.
        /// </summary>
        public List<object> bets { get; set; }
        public List<HIS6Result> results { get; set; }
        /// <summary>
        /// money and refunds are ints here, unlike the long totals of HIS0_Response.
        /// </summary>
        public int money { set; get; }
        public int refunds { set; get; }
    }
}
