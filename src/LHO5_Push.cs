/*
 * Holds a round's long and ho results as string arrays, raw strings and integer types, with the
 * dragon flag, totals, win amounts, room, money type and a TXM4_Push refund.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.TXM;
using UnityEngine;

public class LHO5_Push : MonoBehaviour
{
    public bool dragon;
    public Assets.Scripts.XocDia.Controllers.Entity.User user;
    public int totalLong;
    public int totalHo;
    public int winMoney;
    /// <summary>
    /// refund is a property, and Unity's serializer handles public fields but not auto-properties,
    /// so refund does not appear in the Inspector.
    /// </summary>
    public TXM4_Push refund { set; get; }
    public string[] longResult;
    public string[] hoResult;
    public string longResultRaw;
    public string hoResultRaw;
    public string roundId;
    public long winUserMoney;
    public int moneyType;

    public int longResultType;
    public int hoResultType;
    public int roomId;
}
