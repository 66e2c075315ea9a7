/*
 * Holds a table's bet slots by id and answers per-user questions by scanning them: whether a user
 * has bet, on which slots and how much in all. init clears and reloads the map, calling SetUp on
 * each slot before storing it.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Entity;

public class SlotManager
{
    Dictionary<int, XDSlot > slots = new Dictionary<int, XDSlot >();

    public SlotManager()
    {
    }

    public void init(List<XDSlot> slots)
    {
        var length = slots.Count;
        this.slots.Clear();
        for (var i = 0; i < length; i++)
        {
            var item = slots[i];
            item.SetUp();
            // With duplicate slot ids, the last slot wins.
            if (this.slots.ContainsKey(item.id))
            {
                this.slots[item.id] = item;
            }
            else
            {
                this.slots.Add(item.id, item);
            }
        }
    }

    public XDSlot GetSlot(int slotId)
    {
        // An unknown id throws KeyNotFoundException.
        return slots[slotId];
    }

    /**
     * Kiểm tra user có đang đặt cược không
     * @param userId
     * @return
     */
    internal bool IsUserBet(string userId)
    {
        foreach (var key in slots.Keys)
        {
            // Stops at the first slot that has a bet from the user.
            if (slots[key].IsUserBet(userId)) return true;
        }
        return false;
    }

    /**
     * Lấy số tiền đặt cược
     * @param userId
     * @return
     */
    public long GetUserTotalBet(string userId)
    {
        // Sums the user's stake over only the slots they bet on: 100 and 250 give 350.
        var list = GetSlotsUserHasBet(userId);
        int len = list.Count;
        long total = 0;
        for (int i = 0; i < len; i++)
        {
            total += list[i].GetTotalUserBet(userId);
        }
        return total;
    }

    /**
     * Lấy danh sách SLot mà user chơi
     * @param userId
     * @return
     */
    internal List<XDSlot> GetSlotsUserHasBet(string userId)
    {
        var list = new List<XDSlot>();
        foreach (var key in slots.Keys)
        {
            if (slots[key].IsUserBet(userId))
            {
                list.Add(slots[key]);
            }
        }
        return list;
    }
}
