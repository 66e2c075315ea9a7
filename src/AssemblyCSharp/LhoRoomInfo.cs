/*
 * Keeps two TXM0_Response room records, kimInfo and kimKInfo, and patches them in place from
 * server messages. setInfo stores a record, step, userBet and pay update round, step, bet counts
 * and totals, and reset zeroes the per-round numbers. Each message is routed by its roomId: 869696
 * selects kimInfo and every other id selects kimKInfo. step, userBet and pay dereference the
 * chosen record with no null check, so setInfo must have supplied it first.
 */
using Assets.Scripts.XocDia.Network.TXM;


namespace AssemblyCSharp
{
    public class LhoRoomInfo
    {
        public TXM0_Response kimInfo { get; set; }

        public TXM0_Response kimKInfo { get; set; }

        /// <summary>
        /// Clears both records; the private overload skips a record that is still null, so calling
        /// this before setInfo does nothing to it.
        /// </summary>
        public void reset()
        {
            reset(kimInfo);
            reset(kimKInfo);
        }
        private void reset(TXM0_Response info)
        {
            if (info == null)
                return;
            // Only counts, totals, the user's stakes and result are cleared; roomId, roundId and
            // step are kept, so later messages still route and track rounds.
            info.bigCount = 0;
            info.result = null;
            info.smallCount = 0;
            info.totalBetBig = 0;
            info.totalBetSmall = 0;
            info.totalStorm = 0;
            info.userBetBig = 0;
            info.userBetSmall = 0;
        }

        public void setInfo(TXM0_Response info)
        {
            if (info.roomId == 869696)
            {
                this.kimInfo = info;
                LogManager.LogError("set kim info");
            }
            else
            {
                this.kimKInfo = info;
                LogManager.LogError("set kim K info");
            }

        }

        /// <summary>
        /// Only the matching room gets the new roundId, but step is written into both records, so
        /// both must already be set even for a push about one room.
        /// </summary>
        public void step(TXM2_Push stepInfo)
        {
            if (stepInfo.roomId == 869696)
            {
                this.kimInfo.roundId = stepInfo.roundId;
            }
            else
            {
                this.kimKInfo.roundId = stepInfo.roundId;
            }
            kimInfo.step = stepInfo.step;
            kimKInfo.step = stepInfo.step;

        }

        /// <summary>
        /// Slot 0 feeds the Big fields and any other slotId feeds the Small fields. Count and total
        /// apply for every bettor, while the player's own stake is set only when userId is the
        /// current user; e.g. slot 1 from this user with totalUserInSlotBet 500 sets userBetSmall
        /// to 500.
        /// </summary>
        public void userBet(TXM3_Response response)
        {
            if (response.roomId == 869696)
            {
                if (response.slotId == 0)
                {
                    kimInfo.bigCount = response.userBetCount;
                    kimInfo.totalBetBig = response.totalBet;
                    if (response.userId == ClientConfigs.User.userId)
                    {
                        UnityEngine.Debug.LogError("Kim big: " + response.totalUserInSlotBet);
                        kimInfo.userBetBig = response.totalUserInSlotBet;
                    }
                }
                else
                {

                    kimInfo.smallCount = response.userBetCount;
                    kimInfo.totalBetSmall = response.totalBet;
                    if (response.userId == ClientConfigs.User.userId)
                    {
                        UnityEngine.Debug.LogError("Kim small: " + response.totalUserInSlotBet);
                        kimInfo.userBetSmall = response.totalUserInSlotBet;
                    }
                }
            }
            else
            {
                if (response.slotId == 0)
                {
                    kimKInfo.bigCount = response.userBetCount;
                    kimKInfo.totalBetBig = response.totalBet;
                    if (response.userId == ClientConfigs.User.userId)
                    {
                        UnityEngine.Debug.LogError("KimK big: " + response.totalUserInSlotBet);
                        kimKInfo.userBetBig = response.totalUserInSlotBet;
                    }

                }
                else
                {
                    kimKInfo.smallCount = response.userBetCount;
                    kimKInfo.totalBetSmall = response.totalBet;
                    if (response.userId == ClientConfigs.User.userId)
                    {
                        UnityEngine.Debug.LogError("KimK small: " + response.totalUserInSlotBet);
                        kimKInfo.userBetSmall = response.totalUserInSlotBet;
                    }

                }
            }
        }

        /// <summary>
        /// Overwrites the totals from the push, totalLong into totalBetBig and totalHo into
        /// totalBetSmall; counts and the user's stakes stay as they were.
        /// </summary>
        public void pay(LHO5_Push response)
        {
            if (response.roomId == 869696)
            {
                kimInfo.totalBetBig = response.totalLong;
                kimInfo.totalBetSmall = response.totalHo;
            }
            else
            {
                kimKInfo.totalBetBig = response.totalLong;
                kimKInfo.totalBetSmall = response.totalHo;
            }
        }
    }
}
