// Game server stand-in (the real game server is not available here): dog racing's dogs, rounds, bets, race and pay.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.DRG;

namespace GameServer
{
    public class DogRacingBet
    {
        public User User;
        public int SlotId;
        public long Bet;
    }

    /// <summary>
    /// 1000 plays Ring (money), 1100 Xu (money_k); both watch the same race.
    /// </summary>
    public class DogRacingRoom
    {
        public int RoomId;
        public int MoneyType;
        public List<DogRacingBet> Bets = new List<DogRacingBet>();
        public long LastPaid;
    }

    public partial class State
    {
        public const int DogRacingRingRoom = 1000;
        public const int DogRacingXuRoom = 1100;
        public const int DogCount = 6;

        /// <summary>
        /// Forest (couple) slot ids: DogForestBase + first * 6 + second, the two dogs in their finishing order.
        /// </summary>
        public const int DogForestBase = 100;

        public static readonly string[] DogNames = { "Phắc", "Phèo", "Phọt", "Phụt", "Phang", "Phập" };

        /// <summary>
        /// Step lengths in milliseconds: betting, the race (the client's racing clip of 12 s and its
        /// photo finish), showing the result.
        /// </summary>
        public long DogBetTime = 30000;
        public long DogRaceTime = 20000;
        public long DogResultTime = 6000;

        public Func<long> DogClock = () => Environment.TickCount64;

        /// <summary>
        /// The finishing order (dog indexes, winner first) of the next race; null draws it by the dogs' form.
        /// </summary>
        public Func<List<int>> DogRaceOrder;

        public string DogStep;
        public long DogStepStart;
        public List<Dog> Dogs;
        public Dictionary<int, DogRacingRoom> DogRooms;

        /// <summary>
        /// The room each user plays (user id -> room id): the last one entered or bet in.
        /// </summary>
        public Dictionary<string, int> DogPlayRooms = new Dictionary<string, int>();

        /// <summary>
        /// The order of the race being run or last run.
        /// </summary>
        public List<int> DogResult;

        /// <summary>
        /// The races' own Random, taken from Random when the game starts.
        /// </summary>
        private Random dogRandom;

        public DogRacingRoom FindDogRoom(int roomId)
        {
            StartDogRacing();
            DogRacingRoom room;
            if (!DogRooms.TryGetValue(roomId, out room))
            {
                throw new GameError(1, "Phòng không tồn tại");
            }

            return room;
        }

        /// <summary>
        /// Six dogs with stats from 4 to 9.5 (avg is their mean and sets the dog's chances), when a
        /// player first enters.
        /// </summary>
        private void StartDogRacing()
        {
            if (Dogs != null)
            {
                return;
            }

            dogRandom = new Random(Random.Next());
            Dogs = new List<Dog>();
            for (int i = 0; i < DogCount; i++)
            {
                Func<float> stat = () => (float)Math.Round(4 + dogRandom.NextDouble() * 5.5, 1);
                Dog dog = new Dog { dogName = DogNames[i], index = i, speed = stat(), acceleration = stat(), control = stat(), strength = stat(), stamina = stat() };
                dog.avg = (float)Math.Round((dog.speed + dog.acceleration + dog.control + dog.strength + dog.stamina) / 5, 1);
                Dogs.Add(dog);
            }

            DogRooms = new Dictionary<int, DogRacingRoom>
            {
                { DogRacingRingRoom, new DogRacingRoom { RoomId = DogRacingRingRoom, MoneyType = 0 } },
                { DogRacingXuRoom, new DogRacingRoom { RoomId = DogRacingXuRoom, MoneyType = 1 } }
            };
            StartDogStep("BET", DogClock());
        }

        public void DogRacingTick()
        {
            if (Dogs == null)
            {
                return;
            }

            if (DogClock() - DogStepStart >= DogStepTime(DogStep))
            {
                DogNextStep();
            }
        }

        /// <summary>
        /// Ends the current step now: BET -> RACING (the order and the dogs' paths, drg 5) -> RESULT
        /// (pay, drg 6) -> a new round's BET.
        /// </summary>
        public void DogNextStep()
        {
            StartDogRacing();
            long now = DogClock();
            switch (DogStep)
            {
                case "BET":
                    DogResult = DogRaceOrder != null ? DogRaceOrder() : DrawRaceOrder();
                    List<int> order = DogResult;
                    StartDogStep("RACING", now);
                    DRG5_Push race = new DRG5_Push { results = new List<int>(order), timeLine = RaceTimeLines(order) };
                    PushRound(DogRacingRingRoom, "drg", 5, user => race);
                    break;
                case "RACING":
                    Dogs[DogResult[0]].winHistory++;
                    foreach (DogRacingRoom room in DogRooms.Values)
                    {
                        PayDogRoom(room);
                    }

                    StartDogStep("RESULT", now);
                    break;
                default:
                    foreach (DogRacingRoom room in DogRooms.Values)
                    {
                        room.Bets.Clear();
                    }

                    StartDogStep("BET", now);
                    break;
            }
        }

        public long DogStepTime(string step)
        {
            return step == "BET" ? DogBetTime : step == "RACING" ? DogRaceTime : DogResultTime;
        }

        public DRStep CurrentDogStep()
        {
            StartDogRacing();
            long time = DogStepTime(DogStep);
            return new DRStep
            {
                drState = DogStep, index = DogStep == "BET" ? 0 : DogStep == "RACING" ? 1 : 2, enableTiming = true,
                time = (int)time, currentTime = (int)Math.Min(time, Math.Max(0, DogClock() - DogStepStart))
            };
        }

        private void StartDogStep(string step, long now)
        {
            DogStep = step;
            DogStepStart = now;
            DRStep push = CurrentDogStep();
            PushRound(DogRacingRingRoom, "drg", 3, user => push);
        }

        // ---------------------------------------------------------------- chances and rates

        /// <summary>
        /// A dog's weight in the draw: its avg squared. The order is drawn place by place, each
        /// remaining dog with a chance in proportion to its weight.
        /// </summary>
        private double DogWeight(int dog)
        {
            return Dogs[dog].avg * Dogs[dog].avg;
        }

        private List<int> DrawRaceOrder()
        {
            List<int> left = Enumerable.Range(0, DogCount).ToList();
            List<int> order = new List<int>();
            while (left.Count > 0)
            {
                double pick = dogRandom.NextDouble() * left.Sum(d => DogWeight(d));
                int chosen = left[left.Count - 1];
                foreach (int dog in left)
                {
                    pick -= DogWeight(dog);
                    if (pick < 0)
                    {
                        chosen = dog;
                        break;
                    }
                }

                order.Add(chosen);
                left.Remove(chosen);
            }

            return order;
        }

        /// <summary>
        /// The chance, under that draw, that the dogs in first take the first places in that order.
        /// </summary>
        private double DogChance(IList<int> first)
        {
            double chance = 1;
            double left = Enumerable.Range(0, DogCount).Sum(d => DogWeight(d));
            foreach (int dog in first)
            {
                chance *= DogWeight(dog) / left;
                left -= DogWeight(dog);
            }

            return chance;
        }

        /// <summary>
        /// The chance that the dog finishes exactly in place (1 to 3).
        /// </summary>
        private double DogPlaceChance(int dog, int place)
        {
            List<int> others = Enumerable.Range(0, DogCount).Where(d => d != dog).ToList();
            if (place == 1)
            {
                return DogChance(new[] { dog });
            }

            if (place == 2)
            {
                return others.Sum(a => DogChance(new[] { a, dog }));
            }

            return others.Sum(a => others.Where(b => b != a).Sum(b => DogChance(new[] { a, b, dog })));
        }

        /// <summary>
        /// What a slot pays per unit staked, stake included: 90% of the fair odds, at least 1.1.
        /// </summary>
        private static float DogRate(double chance)
        {
            return (float)Math.Max(1.1, Math.Round(0.9 / chance, 1));
        }

        // ---------------------------------------------------------------- tables and bets

        /// <summary>
        /// The room's slots for a player: for each dog three "normal" slots (id dog * 3 + place - 1, won
        /// when the dog finishes in that place) and the forest slots (won when the two dogs finish first
        /// and second in that order), with everyone's and this player's stakes.
        /// </summary>
        public T DogTable<T>(DogRacingRoom room, User user) where T : SlotTableInfo, new()
        {
            Func<int, long> total = id => room.Bets.Where(b => b.SlotId == id).Sum(b => b.Bet);
            Func<int, long> mine = id => user == null ? 0 : room.Bets.Where(b => b.SlotId == id && b.User == user).Sum(b => b.Bet);
            T table = new T { dogs = Dogs, user = user, totalUserBet = user == null ? 0 : room.Bets.Where(b => b.User == user).Sum(b => b.Bet) };
            table.drSlots = new List<DRSlot>();
            table.drForestSlots = new List<DRForestSlot>();
            for (int dog = 0; dog < DogCount; dog++)
            {
                for (int place = 1; place <= 3; place++)
                {
                    int id = dog * 3 + place - 1;
                    table.drSlots.Add(new DRSlot { id = id, rank = place, rate = DogRate(DogPlaceChance(dog, place)), totalBet = total(id), totalUserBet = mine(id) });
                }
            }

            for (int first = 0; first < DogCount; first++)
            {
                for (int second = 0; second < DogCount; second++)
                {
                    if (first != second)
                    {
                        int id = DogForestBase + first * DogCount + second;
                        table.drForestSlots.Add(new DRForestSlot { id = id, rank = first, rank1 = second, rate = DogRate(DogChance(new[] { first, second })), totalBet = total(id), totalUserBet = mine(id) });
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// The room on entering (drg 0); the connection gets dog racing's pushes from now on.
        /// </summary>
        public DRG0_Response DogEnter(User user, int roomId, int connectionId)
        {
            DogRacingRoom room = FindDogRoom(roomId);
            WatchRoom(connectionId, roomId);
            WatchRoom(connectionId, DogRacingRingRoom);
            if (user != null)
            {
                DogPlayRooms[user.userId] = roomId;
            }

            return new DRG0_Response
            {
                roomId = roomId, moneyType = room.MoneyType, winUserMoney = room.LastPaid, betValues = new long[] { 100, 1000, 5000, 10000, 50000 },
                info = DogTable<SlotTableInfo>(room, user), step = CurrentDogStep()
            };
        }

        /// <summary>
        /// Normal and forest stakes in the room's currency during BET, all or none; the other players
        /// in the room get the new table (drg 1).
        /// </summary>
        public DRG1_Response DogBet(User user, int connectionId, int roomId, List<DrSlotBet> bets, List<DrSlotBet> forestBets)
        {
            DogRacingRoom room = FindDogRoom(roomId);
            if (DogStep != "BET")
            {
                throw new GameError(4, "Đã hết thời gian đặt cược, vui lòng chờ lượt sau");
            }

            List<DrSlotBet> all = (bets ?? new List<DrSlotBet>()).Concat(forestBets ?? new List<DrSlotBet>()).ToList();
            if (all.Count == 0)
            {
                throw new GameError(5, "Đại gia chưa đặt cửa nào");
            }

            foreach (DrSlotBet bet in all)
            {
                int forest = bet.slotId - DogForestBase;
                bool valid = (bet.slotId >= 0 && bet.slotId < DogCount * 3) || (forest >= 0 && forest < DogCount * DogCount && forest / DogCount != forest % DogCount);
                if (!valid || bet.bet <= 0)
                {
                    throw new GameError(5, "Cửa đặt không hợp lệ");
                }
            }

            Accounts.ChangeMoney(user, -all.Sum(b => b.bet), room.MoneyType);
            DogPlayRooms[user.userId] = roomId;
            room.Bets.AddRange(all.Select(b => new DogRacingBet { User = user, SlotId = b.slotId, Bet = b.bet }));
            roundPushes.Add(new RoundPush { RoomId = roomId, ExceptConnection = connectionId, Code = "drg", Type = 1, Data = other => DogTable<DRG1_Response>(room, other) });
            return DogTable<DRG1_Response>(room, user);
        }

        /// <summary>
        /// Gives back the user's stakes of this round in the room during BET, and the room as on entering.
        /// </summary>
        public DRG0_Response DogCancel(User user, int connectionId, int roomId)
        {
            DogRacingRoom room = FindDogRoom(roomId);
            if (DogStep != "BET")
            {
                throw new GameError(4, "Đã hết thời gian đặt cược, vui lòng chờ lượt sau");
            }

            Accounts.ChangeMoney(user, room.Bets.Where(b => b.User == user).Sum(b => b.Bet), room.MoneyType);
            room.Bets.RemoveAll(b => b.User == user);
            return DogEnter(user, roomId, connectionId);
        }

        /// <summary>
        /// The slots the race won: each of the first three dogs in its place, and the forest of the
        /// first two.
        /// </summary>
        public List<int> DogWinningSlots()
        {
            return new List<int>
            {
                DogResult[0] * 3, DogResult[1] * 3 + 1, DogResult[2] * 3 + 2, DogForestBase + DogResult[0] * DogCount + DogResult[1]
            };
        }

        /// <summary>
        /// Pays each winning stake times its slot's rate; each user gets the winning slots and the win
        /// of the room it plays (drg 6), the Ring room's when it has none.
        /// </summary>
        private void PayDogRoom(DogRacingRoom room)
        {
            SlotTableInfo rates = DogTable<SlotTableInfo>(room, null);
            Func<int, float> rate = id => id >= DogForestBase ? rates.drForestSlots.First(s => s.id == id).rate : rates.drSlots[id].rate;
            List<int> winning = DogWinningSlots();
            Func<User, long> won = user => room.Bets.Where(b => b.User == user && winning.Contains(b.SlotId)).Sum(b => (long)(b.Bet * (decimal)rate(b.SlotId)));
            List<User> players = room.Bets.Select(b => b.User).Distinct().ToList();
            foreach (User user in players)
            {
                MissionPlayed(user);
                if (won(user) > 0)
                {
                    Accounts.ChangeMoney(user, won(user), room.MoneyType);
                }
            }

            room.LastPaid = players.Sum(u => won(u));
            PushRound(DogRacingRingRoom, "drg", 6, user =>
            {
                int played;
                if (room.RoomId != (user != null && DogPlayRooms.TryGetValue(user.userId, out played) ? played : DogRacingRingRoom))
                {
                    return null;
                }

                return new DRG6_Push
                {
                    user = user == null ? null : new User { userId = user.userId, money = user.money, money_k = user.money_k },
                    win = (int)Math.Min(int.MaxValue, won(user)),
                    slotWins = winning.Select((id, i) => new SlotWin
                    {
                        rank = i < 3 ? i + 1 : 1, stt = (i < 3 ? DogResult[i] : DogResult[0]) + 1, id = id, rate = Math.Round(rate(id), 1),
                        totalBet = room.Bets.Where(b => b.SlotId == id).Sum(b => b.Bet),
                        totalUserBet = room.Bets.Where(b => b.SlotId == id && b.User == user).Sum(b => b.Bet)
                    }).ToList()
                };
            });
        }

        /// <summary>
        /// Each dog's run, in dog order, as the client's DogRacingLogic lays it out: keyframes of (share
        /// of the race time, x in track units), the last at time 1; the winner ends at 0, the others
        /// behind it in their finishing order.
        /// </summary>
        private List<TimeLine> RaceTimeLines(List<int> order)
        {
            Func<double, double, double> range = (min, max) => min + dogRandom.NextDouble() * (max - min);
            List<double> finish = Enumerable.Range(0, DogCount - 1).Select(i => range(-1.2, -0.1)).OrderByDescending(x => x).ToList();
            finish.Insert(0, 0);
            List<TimeLine> lines = new List<TimeLine>();
            for (int dog = 0; dog < DogCount; dog++)
            {
                List<DogsPosition> run = new List<DogsPosition> { new DogsPosition { timeLine = range(0.1, 0.15), position = range(-0.75, -0.5) } };
                if (dogRandom.Next(2) == 0)
                {
                    run.Add(new DogsPosition { timeLine = range(0.2, 0.4), position = range(-0.75, 0.25) });
                    run.Add(new DogsPosition { timeLine = range(0.6, 0.85), position = range(-0.75, 0.5) });
                }
                else
                {
                    run.Add(new DogsPosition { timeLine = range(0.2, 0.3), position = range(-0.75, 0.25) });
                    run.Add(new DogsPosition { timeLine = range(0.45, 0.6), position = range(-0.75, 0.5) });
                    run.Add(new DogsPosition { timeLine = range(0.7, 0.85), position = range(-0.75, 0.5) });
                }

                run.Add(new DogsPosition { timeLine = 1, position = finish[order.IndexOf(dog)] });
                lines.Add(new TimeLine { dogsPosition = run });
            }

            return lines;
        }
    }
}
