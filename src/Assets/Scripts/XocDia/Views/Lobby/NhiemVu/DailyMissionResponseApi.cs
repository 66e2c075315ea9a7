/*
 * Plain data shapes for the daily mission feature: a request carrying only a user id, and the
 * response tree with the mission list, the point milestones with their gifts, and the player's
 * current and maximum points. DailyMissionResponse pairs a server message with that same info
 * tree.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class DailyMissionInfoRequest : RequestBase
    {

        public string userId;
    }


    public class Mission
    {
        public string name { set; get; }
        public int point { set; get; }
        public int num { set; get; }
        public int total { set; get; }
    }

    public class Gift
    {
        public int type { set; get; }
        public int value { set; get; }
        public string description { set; get; }
    }

    /// <summary>
    /// One milestone on the point bar, matched elsewhere by its point value; its gifts fill the
    /// gift panel.
    /// </summary>
    public class Point
    {
        public List<Gift> gifts { set; get; }
        public int point { set; get; }
        public bool status { set; get; }
        public string description { set; get; }
    }

    public class Info
    {
        public int play { get; set; }
        public int lose { get; set; }
        public int win { get; set; }
    }

    public class DailyMissionInfoResponse
    {
        public List<Mission> missions { set; get; }
        public List<Point> points { set; get; }
        public int maxPoint { set; get; }
        public int currentPoint { set; get; }
    }


    public class DailyMissionResponse
    {
        public string message;
        public DailyMissionInfoResponse info;
    }

}
