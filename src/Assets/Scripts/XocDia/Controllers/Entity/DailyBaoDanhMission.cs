/*
 * Two data classes: DailyBaoDanhMission pairs an active_day number with a list of
 * DailyMissionItemData entries, and each entry carries money amounts, bonus values, exp, a day
 * number, an integer active value and a description.
 */
using System.Collections.Generic;
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class DailyBaoDanhMission
    {
        public DailyBaoDanhMission()
        {
        }
        public int active_day {get;set;}
        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned.
        /// </summary>
        public List<DailyMissionItemData> data {get;set;}
    }
    public class DailyMissionItemData
    {
        public DailyMissionItemData()
        {
        }
        public long money { get; set; }
        public long money_k { get; set; }
        public long kim_bonus { get; set; }
        public long max_kim_bonus { get; set; }
        public int exp { get; set; }
        public int day { get; set; }
        public int active { get; set; }
        public string description { get; set; }
    }
}
