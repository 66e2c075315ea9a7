// The Player's scene table: the Long Ho mini game. TopManager shows it over any scene and takes the view from its own
// children first, so it is built there with the "Loading" scene (which makes TopManager), closed, as its bundle holds
// it: five card reels a side (three stacked card images each, scrolling down), the round history dots, the player's
// history list and the round detail pop-up.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class SceneTable
    {
        static partial void LongHo(string scene)
        {
            if (scene == null)
            {
                Pool("LongHoHistory", "Long", typeof(LongHoHistoryRoundItemView));
                Pool("LongHoHistory", "Ho", typeof(LongHoHistoryRoundItemView));
                Pool(LoopScrollPrefabSource.PoolName, "LongHoHistoryItem", typeof(LongHoHistoryItemView));
                Pool(LoopScrollPrefabSource.PoolName, "LongHoHistoryRoundDetailItem", typeof(LongHoHistoryRoundDetailItemView));
                Size("LongHoHistoryItemView.lstResultLongImage", 5);
                Size("LongHoHistoryItemView.lstResultHoImage", 5);
                Size("LongHoHistoryDetail.lstResultLongImage", 5);
                Size("LongHoHistoryDetail.lstResultHoImage", 5);
                return;
            }

            if (scene != "Loading") return;
            var top = TopManager.Instance != null ? TopManager.Instance : Object.FindObjectOfType<TopManager>();
            if (top == null || top.GetComponentInChildren<LongHoMainView>(true) != null) return;

            var view = Add<LongHoMainView>(top.gameObject, "LongHoMainView");
            view.gameObject.SetActive(false);
            view.lstLongCard = CardReels(view.gameObject, "Long");
            view.lstHoCard = CardReels(view.gameObject, "Ho");
            view.historyParent = Child(view.gameObject, "historyParent").transform;

            var history = Add<LongHoHistoryView>(view.gameObject, "LongHoHistoryView");
            history.gameObject.SetActive(false);
            history.Game = GameEnum.PokerLongHo;
            history.scrollHistory = Add<LoopVerticalScrollRect>(history.gameObject, "scrollHistory");
            history.scrollHistory.prefabSource.prefabName = "LongHoHistoryItem";
            view.historyView = history;

            var detail = Add<LongHoHistoryDetail>(view.gameObject, "LongHoHistoryDetail");
            detail.gameObject.SetActive(false);
            detail.scrollHistory = Add<LoopVerticalScrollRect>(detail.gameObject, "scrollHistory");
            detail.scrollHistory.prefabSource.prefabName = "LongHoHistoryRoundDetailItem";
            view.historyDetail = detail;
        }

        /// <summary>Five reels of one side; each shows the middle of three card images 100 high, 5 apart.</summary>
        static List<LongHoCardView> CardReels(GameObject parent, string side)
        {
            var reels = new List<LongHoCardView>();
            for (int i = 0; i < 5; i++)
            {
                var reel = Add<LongHoCardView>(parent, side + "Card" + i);
                reel.speed = -1500;
                reel.initCard = "1" + i % 4;
                reel.tranforms = new List<Image>();
                for (int j = 0; j < 3; j++)
                {
                    var image = Add<Image>(reel.gameObject, "card" + j);
                    image.rectTransform.sizeDelta = new Vector2(70, 100);
                    image.transform.localPosition = new Vector3(0, 105 - j * 105, 0);
                    reel.tranforms.Add(image);
                }
                reels.Add(reel);
            }
            return reels;
        }
    }
}
