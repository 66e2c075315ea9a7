/*
 * Data holders for gifts, lifetime missions and MenhGia entries; LifeMissionDataItem adds a lookup
 * that finds a gift by its type code.
 */
using System.Collections.Generic;
namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class DailyMissionItem
    {

    }

    public class GiftItem
    {
        public int value;
        public int type;
        public string description;
    }

    public class LifeMissionDataItem
    {
        /// <summary>
        /// Type codes for getGiftItem, matching the three reward rows LifeMissionItemView shows: 0,
        /// 1 and 2.
        /// </summary>
        public static readonly int MONEY = 0;
        public static readonly int MONEYK = 1;
        public static readonly int BONUS = 2;
        public int id;
        public string description;
        public int point;
        public int num;
        public bool status;
        public bool active;
        public List<GiftItem> gifts;

        /// <summary>
        /// Returns the first gift whose type matches, or null when gifts is null or holds no such
        /// type.
        /// </summary>
        public GiftItem getGiftItem(int type)
        {
            if (gifts != null)
                foreach (GiftItem item in gifts)
                {
                    if (item.type == type)
                        return item;
                }

            return null;
        }
    }

    public class MenhGia
    {
        public int id { get; set; }

        public int money { set; get; }

        public int value { set; get; }

        public int type { set; get; }
    }

}
