// Game server stand-in (the real game server is not available here): the missions' state (daily check-in, daily missions and points, life-time missions).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;

namespace GameServer
{
    /// <summary>
    /// What the server keeps of one user's missions.
    /// </summary>
    public class MissionRecord
    {
        /// <summary>
        /// Days checked in in the current week of seven (0-6), and the last check-in date.
        /// </summary>
        public int CheckInDays;
        public DateTime LastCheckIn = DateTime.MinValue;
        public int TotalCheckIns;

        /// <summary>
        /// Games played today (PlayedDay) and ever.
        /// </summary>
        public int PlayedToday;
        public DateTime PlayedDay = DateTime.MinValue;
        public int PlayedTotal;

        /// <summary>
        /// Point tiers claimed on PointsDay.
        /// </summary>
        public HashSet<int> PointsClaimed = new HashSet<int>();
        public DateTime PointsDay = DateTime.MinValue;

        public HashSet<int> LifeClaimed = new HashSet<int>();
    }

    public partial class State
    {
        /// <summary>
        /// Check-in rewards of day 1 to 7: Ring, Xu, bonus Ring, Exp.
        /// </summary>
        public static readonly int[][] CheckInRewards =
        {
            new[] { 1000, 0, 0, 0 }, new[] { 2000, 0, 500, 0 }, new[] { 3000, 1000, 0, 0 }, new[] { 5000, 0, 0, 50 },
            new[] { 7000, 2000, 1000, 0 }, new[] { 10000, 0, 0, 100 }, new[] { 20000, 5000, 5000, 0 }
        };

        /// <summary>
        /// Gift tiers of the daily points: point value, then (gift type, value) pairs.
        /// </summary>
        public static readonly int[][] PointTiers =
        {
            new[] { 20, GiftRing, 2000, GiftXu, 1000 }, new[] { 40, GiftRing, 5000, GiftExp, 100 }, new[] { 80, GiftRing, 10000, GiftXu, 5000 }
        };

        public Dictionary<string, MissionRecord> Missions = new Dictionary<string, MissionRecord>();

        public MissionRecord MissionsOf(User user)
        {
            MissionRecord record;
            if (!Missions.TryGetValue(user.userId, out record))
            {
                record = new MissionRecord();
                Missions[user.userId] = record;
            }

            // A missed day or a finished week starts a new week of seven.
            if (record.LastCheckIn < Today().AddDays(-1) || record.CheckInDays == 7 && record.LastCheckIn != Today())
            {
                record.CheckInDays = 0;
            }

            if (record.PointsDay != Today())
            {
                record.PointsDay = Today();
                record.PointsClaimed.Clear();
            }

            if (record.PlayedDay != Today())
            {
                record.PlayedDay = Today();
                record.PlayedToday = 0;
            }

            return record;
        }

        /// <summary>
        /// A game round the user played: counts for the daily and the life-time missions. The
        /// games call it when a round ends.
        /// </summary>
        public void MissionPlayed(User user)
        {
            MissionRecord record = MissionsOf(user);
            record.PlayedToday++;
            record.PlayedTotal++;
        }

        // ---------------------------------------------------------------- check-in (mis 0, mis 1)

        /// <summary>
        /// The week's seven days; active_day is the days checked in (the next day to claim), shown
        /// as 0 again once the seventh day is done.
        /// </summary>
        public DailyBaoDanhMission CheckInInfo(User user)
        {
            MissionRecord record = MissionsOf(user);
            DailyBaoDanhMission info = new DailyBaoDanhMission();
            info.active_day = record.CheckInDays % 7;
            info.data = new List<DailyMissionItemData>();
            for (int i = 0; i < CheckInRewards.Length; i++)
            {
                int[] reward = CheckInRewards[i];
                DailyMissionItemData day = new DailyMissionItemData();
                day.day = i + 1;
                day.money = reward[0];
                day.money_k = reward[1];
                // A day without bonus Ring says so with -1 (the client hides the row).
                day.kim_bonus = reward[2] > 0 ? reward[2] : -1;
                day.max_kim_bonus = reward[2];
                day.exp = reward[3];
                day.active = i < info.active_day ? 1 : 0;
                day.description = "Điểm danh ngày " + (i + 1) + " nhận " + StringClass.FormatFormMoney(reward[0]) + " Ring";
                info.data.Add(day);
            }

            return info;
        }

        /// <summary>
        /// Once a day: pays the next day's reward; returns what was paid ("+1.000 Ring").
        /// </summary>
        public string CheckIn(User user)
        {
            MissionRecord record = MissionsOf(user);
            if (record.LastCheckIn == Today())
            {
                throw new GameError(1, "Hôm nay đại gia đã điểm danh rồi, mời đại gia quay lại vào ngày mai");
            }

            int[] reward = CheckInRewards[record.CheckInDays];
            List<string> paid = new List<string>();
            paid.Add(Credit(user, GiftRing, reward[0] + reward[2]));
            if (reward[1] > 0)
            {
                paid.Add(Credit(user, GiftXu, reward[1]));
            }

            if (reward[3] > 0)
            {
                paid.Add(Credit(user, GiftExp, reward[3]));
            }

            record.CheckInDays++;
            record.TotalCheckIns++;
            record.LastCheckIn = Today();
            return "Điểm danh ngày " + record.CheckInDays + " thành công: " + string.Join(", ", paid);
        }

        // ---------------------------------------------------------------- daily missions (mis 2, mis 6)

        /// <summary>
        /// Today's missions with their progress; each done mission adds its points.
        /// </summary>
        public DailyMissionInfoResponse DailyMissions(User user)
        {
            MissionRecord record = MissionsOf(user);
            List<Mission> missions = new List<Mission>
            {
                new Mission { name = "Đăng nhập game", point = 10, total = 1, num = 1 },
                new Mission { name = "Điểm danh hàng ngày", point = 10, total = 1, num = record.LastCheckIn == Today() ? 1 : 0 },
                new Mission { name = "Nạp thẻ bất kỳ", point = 20, total = 1, num = CashInsToday(user) },
                new Mission { name = "Share Facebook", point = 10, total = 1, num = FacebookToday(user, 0) ? 1 : 0 },
                new Mission { name = "Mời bạn bè chơi game", point = 10, total = 1, num = FacebookToday(user, 1) ? 1 : 0 },
                new Mission { name = "Chơi 10 ván bất kỳ", point = 20, total = 10, num = record.PlayedToday }
            };

            DailyMissionInfoResponse info = new DailyMissionInfoResponse();
            info.missions = missions;
            info.maxPoint = missions.Sum(m => m.point);
            info.currentPoint = missions.Where(m => m.num >= m.total).Sum(m => m.point);
            info.points = new List<Point>();
            foreach (int[] tier in PointTiers)
            {
                Point point = new Point();
                point.point = tier[0];
                point.description = tier[0] + " điểm";
                point.gifts = new List<Gift>();
                for (int i = 1; i + 1 < tier.Length; i += 2)
                {
                    point.gifts.Add(new Gift { type = tier[i], value = tier[i + 1], description = tier[i] == GiftExp ? "Exp" : string.Empty });
                }

                // status greys the claim button: a tier not reached yet or claimed already.
                point.status = info.currentPoint < tier[0] || record.PointsClaimed.Contains(tier[0]);
                info.points.Add(point);
            }

            return info;
        }

        /// <summary>
        /// Pays a reached tier's gifts once a day.
        /// </summary>
        public string ClaimPoints(User user, int point)
        {
            MissionRecord record = MissionsOf(user);
            int[] tier = PointTiers.FirstOrDefault(t => t[0] == point);
            if (tier == null)
            {
                throw new GameError(1, "Mốc điểm không hợp lệ");
            }

            if (record.PointsClaimed.Contains(point))
            {
                throw new GameError(2, "Đại gia đã nhận quà mốc " + point + " điểm hôm nay rồi");
            }

            if (DailyMissions(user).currentPoint < point)
            {
                throw new GameError(3, "Đại gia chưa đủ " + point + " điểm để nhận quà");
            }

            record.PointsClaimed.Add(point);
            List<string> paid = new List<string>();
            for (int i = 1; i + 1 < tier.Length; i += 2)
            {
                paid.Add(Credit(user, tier[i], tier[i + 1]));
            }

            return "Nhận quà mốc " + point + " điểm thành công: " + string.Join(", ", paid);
        }

        private int CashInsToday(User user)
        {
            return CashOf(user).CashIns.Count(h => DateTimeOffset.FromUnixTimeSeconds(h.created).LocalDateTime.Date == Today());
        }

        private bool FacebookToday(User user, int type)
        {
            DateTime day;
            return facebookDays.TryGetValue(user.userId + "/" + type, out day) && day == Today();
        }

        // ---------------------------------------------------------------- life-time missions (mis 3, mis 5)

        /// <summary>
        /// Life-time missions: id, text, the target, the gifts (Ring, Xu, bonus Exp).
        /// </summary>
        private static readonly object[][] LifeMissionTable =
        {
            new object[] { 1, "Tạo tài khoản chơi game", 1, new[] { 5000, 0, 0 } },
            new object[] { 2, "Cập nhật số điện thoại", 1, new[] { 10000, 0, 0 } },
            new object[] { 3, "Điểm danh 7 ngày", 7, new[] { 20000, 5000, 0 } },
            new object[] { 4, "Chơi 100 ván bất kỳ", 100, new[] { 50000, 0, 500 } },
            new object[] { 5, "Đạt VIP 1", 1, new[] { 20000, 10000, 200 } }
        };

        private int LifeProgress(User user, MissionRecord record, int id)
        {
            switch (id)
            {
                case 1:
                    return 1;
                case 2:
                    return string.IsNullOrEmpty(user.phone) ? 0 : 1;
                case 3:
                    return record.TotalCheckIns;
                case 4:
                    return record.PlayedTotal;
                default:
                    return user.vip;
            }
        }

        /// <summary>
        /// point is the progress and num the target; status is claimed, active is claimable.
        /// </summary>
        public List<LifeMissionDataItem> LifeMissions(User user)
        {
            MissionRecord record = MissionsOf(user);
            List<LifeMissionDataItem> items = new List<LifeMissionDataItem>();
            foreach (object[] row in LifeMissionTable)
            {
                int id = (int)row[0];
                int target = (int)row[2];
                int[] gifts = (int[])row[3];
                LifeMissionDataItem item = new LifeMissionDataItem();
                item.id = id;
                item.description = (string)row[1];
                item.num = target;
                item.point = Math.Min(LifeProgress(user, record, id), target);
                item.status = record.LifeClaimed.Contains(id);
                item.active = !item.status && item.point >= target;
                item.gifts = new List<GiftItem>();
                string[] names = { "Ring", "Xu", "Exp" };
                for (int i = 0; i < gifts.Length; i++)
                {
                    if (gifts[i] > 0)
                    {
                        item.gifts.Add(new GiftItem { type = i, value = gifts[i], description = StringClass.FormatFormMoney(gifts[i]) + " " + names[i] });
                    }
                }

                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Pays a done life-time mission once.
        /// </summary>
        public string ClaimLifeMission(User user, int id)
        {
            LifeMissionDataItem item = LifeMissions(user).FirstOrDefault(m => m.id == id);
            if (item == null)
            {
                throw new GameError(1, "Nhiệm vụ không tồn tại");
            }

            if (item.status)
            {
                throw new GameError(2, "Đại gia đã nhận thưởng nhiệm vụ này rồi");
            }

            if (!item.active)
            {
                throw new GameError(3, "Đại gia chưa hoàn thành nhiệm vụ này");
            }

            MissionsOf(user).LifeClaimed.Add(id);
            int[] types = { GiftRing, GiftXu, GiftExp };
            return "Nhận thưởng thành công: " + string.Join(", ", item.gifts.Select(g => Credit(user, types[g.type], g.value)));
        }
    }
}
