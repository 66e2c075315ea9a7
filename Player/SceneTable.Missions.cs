// The Player's scene table: the missions page of the legacy lobby (check-in, daily missions, life-time missions) and its pools.
using System.Collections.Generic;
using Assets.Scripts.XocDia.Views.Lobby;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu.Gifts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class SceneTable
    {
        static partial void Missions(string scene)
        {
            if (scene == null)
            {
                // The point markers of the daily points bar, the gifts of a point tier, the mission rows.
                Pool("Points", "PointIconView", typeof(GrayScale), typeof(CanvasGroup), typeof(MisionBaoDanhIconView));
                Pool("GiftPool", "MoneyGiftItemView", typeof(TextMeshProUGUI), typeof(MoneyGiftItemView));
                Pool("GiftPool", "MoneyKGiftItemView", typeof(TextMeshProUGUI), typeof(MoneyKGiftItemView));
                Pool("GiftPool", "DescriptionGiftItemView", typeof(TextMeshProUGUI), typeof(DescriptionGiftItemView));
                Pool("Mission", "DailyMissionItem", typeof(DailyMissionItemView));
                Pool("Mission", "LifeMissionItem", typeof(GrayScale), typeof(LifeMissionItemView));
                return;
            }

            if (scene != "Lobby") return;
            // The missions page is content 2 of LobbyViewManager, with a tab row over its three views.
            var page = Object.FindObjectOfType<MissionContentView>();
            if (page == null) return;
            var tabs = page.GetComponent<TabButtonManager>();
            if (tabs == null)
            {
                tabs = page.gameObject.AddComponent<TabButtonManager>();
                tabs.selectables = new List<TabButton>();
                foreach (string title in new[] { "Điểm danh", "Hằng ngày", "Trọn đời" })
                {
                    var button = Child(page.gameObject, "tab " + title, typeof(UIButton), typeof(AnimatableInGroupView), typeof(TabButton)).GetComponent<TabButton>();
                    button.name = Add<Text>(button.gameObject, "name");
                    button.name.text = title;
                    tabs.selectables.Add(button);
                }

                var baoDanh = Add<MissionBaoDanhContentView>(page.gameObject, "MissionBaoDanhContentView");
                baoDanh.lstMissionItem = new List<MisionBaoDanhIconView>();
                for (int i = 0; i < 7; i++)
                    baoDanh.lstMissionItem.Add(Child(baoDanh.gameObject, "Day" + (i + 1), typeof(GrayScale), typeof(CanvasGroup), typeof(MisionBaoDanhIconView)).GetComponent<MisionBaoDanhIconView>());
                baoDanh.BtnNhan = Add<GrayScale>(baoDanh.gameObject, "BtnNhan");
                var daily = Add<MissionDailyContentView>(page.gameObject, "MissionDailyContentView");
                daily.listView = Add<DailyMissionListView>(daily.gameObject, "DailyMissionListView");
                daily.listView.poolName = "Mission";
                daily.listView.childPoolName = "DailyMissionItem";
                daily.giftView = Child(daily.gameObject, "giftView", typeof(GrayScale), typeof(GiftView)).GetComponent<GiftView>();
                var life = Add<LifeMissionContentView>(page.gameObject, "LifeMissionContentView");
                life.poolName = "Mission";
                life.childPoolName = "LifeMissionItem";
                tabs.contents = new List<ViewBase> { baoDanh, daily, life };
            }

            // The three views load their data in Show, which the tab manager calls only for a view
            // that is active: they stay active, the first tab's view is shown when the page opens.
            foreach (var view in tabs.contents) view.gameObject.SetActive(true);
        }
    }
}
