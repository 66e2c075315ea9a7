/*
 * Describes a room's state as a tree of plain data. DRG0_Response holds the room and money type,
 * the long bet value choices, a SlotTableInfo and the current DRStep. SlotTableInfo groups the
 * slot and forest-slot lists, the dog list, the user's long bet total and a User entity, and
 * DRG1_Response reuses all of it by inheritance. DRForestSlot has every member of DRSlot plus a
 * second rank, rank1.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.DRG
{
    public class DRG0_Response
    {
        public int roomId { set; get; }
        public int moneyType { set; get; }
        public long winUserMoney { set; get; }
        public long[] betValues { set; get; }
        public SlotTableInfo info { set; get; }
        public DRStep step { set; get; }
    }

    public class SlotTableInfo
    {
        public List<DRSlot> drSlots;
        public List<DRForestSlot> drForestSlots;

        public List<Dog> dogs;
        public long totalUserBet;
        public User user;
    }

    public class DRSlot
    {
        /// <summary>
        /// Parameterless constructor; every member starts at its default (0, 0f or 0L) until set.
        /// </summary>
        public DRSlot()
        {
        }

        public int rank { set; get; }
        public int id { set; get; }
        public float rate { set; get; }
        public long totalBet { set; get; }
        public long totalUserBet { set; get; }
    }

    public class DRForestSlot
    {
        public DRForestSlot()
        {
        }
        public int rank { set; get; }
        public int rank1 { set; get; }
        public int id { set; get; }
        public float rate { set; get; }
        public long totalBet { set; get; }
        public long totalUserBet { set; get; }
    }

    public class Dog
    {
        public string dogName { set; get; }
        public float speed { set; get; }
        public float acceleration { set; get; }
        public float control { set; get; }
        public float strength { set; get; }
        public float stamina { set; get; }
        public float avg { set; get; }
        public int winHistory { set; get; }
        public int index { set; get; }
        public int rank { set; get; }
        public float runTimeAcceleration { set; get; }
        public float runTimeVelocity { set; get; }
    }

    public class DRStep
    {
        public string drState { set; get; }
        public int time { set; get; }
        public int index { set; get; }
        public bool enableTiming { set; get; }
        public int currentTime { set; get; }
        /// <summary>
        /// The empty constructor leaves drState null, the integers at 0 and enableTiming false
        /// until the setters fill them.
        /// </summary>
        public DRStep() { }
    }
}
