// The Player's scene table: Mini Poker and Super Poker. TopManager shows them over any scene and takes a view from
// its own children first, so they are built there, closed, wired as the games' bundles hold them: result images carry
// their hand's name, Super Poker's buttons sit in the deal and double groups that SetState shows and hides, its room
// picker is its own pop-up. They are built with the first "Lobby" scene, after its own views, because the engine fills
// a scene's view-typed fields with the first instance of that type it knows; the win pop-up is one over all the games.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class SceneTable
    {
        /// <summary>Hands lowest first: Mini Poker shows lstResult[result + 1], Super Poker row resultType - 1.</summary>
        static readonly string[] PokerHands =
        {
            "Trượt", "Đôi J trở lên", "Hai đôi", "Sám cô", "Sảnh", "Thùng", "Cù lũ", "Tứ quý", "Thùng phá sảnh", "Thùng phá sảnh lớn"
        };

        static partial void Poker(string scene)
        {
            if (scene == null)
            {
                Pool(LoopScrollPrefabSource.PoolName, "MiniPokerHistoryItem", typeof(MiniPokerHistoryItemView));
                return;
            }

            var top = TopManager.Instance;
            if (scene != "Lobby" || top == null || top.GetComponentInChildren<MiniPokerMainView>(true) != null) return;
            var won = Add<PopUpReceiveMoney>(top.gameObject, "PopUpReceiveMoney");
            won.gameObject.SetActive(false);
            MiniPoker(top.gameObject, won);
            SuperPoker(top.gameObject);
        }

        static void MiniPoker(GameObject top, PopUpReceiveMoney won)
        {
            var view = Add<MiniPokerMainView>(top, "MiniPokerMainView");
            view.gameObject.SetActive(false);
            view.groupResult = Add<CanvasGroup>(view.gameObject, "groupResult");
            view.lstResult = new List<GameObject>();
            foreach (string hand in PokerHands) view.lstResult.Add(PokerLabel(view.groupResult.gameObject, hand, false));
            view.PopUpReceiveMoney = won;
            view.lstCardView = new List<MiniPokerCardView>();
            for (int i = 0; i < 5; i++)
            {
                var card = Add<MiniPokerCardView>(view.gameObject, "Card" + i);
                card.cardSprite = PokerCardFace.On(card.gameObject);
                view.lstCardView.Add(card);
            }

            var history = Add<MiniPokerHistoryView>(view.gameObject, "MiniPokerHistoryView");
            history.gameObject.SetActive(false);
            history.Game = GameEnum.PokerMini;
            history.scrollHistory = Add<LoopVerticalScrollRect>(history.gameObject, "scrollHistory");
            history.scrollHistory.prefabSource.prefabName = "MiniPokerHistoryItem";
        }

        static void SuperPoker(GameObject top)
        {
            var view = Add<SuperPokerMainView>(top, "SuperPokerMainView");
            view.gameObject.SetActive(false);
            view.panelSelectRoom = Add<UIPopUp>(view.gameObject, "panelSelectRoom");
            PokerLabel(view.panelSelectRoom.gameObject, "Chọn phòng: Ring hoặc Xu", true);
            view.panelSelectRoom.gameObject.SetActive(false);

            var deal = Child(view.gameObject, "groupDeal");
            view.btnDeal = PokerButton(deal, "btnDeal", "Chia bài / Đổi bài");
            view.btnMin = PokerButton(deal, "btnMin", "Min");
            view.btnMax = PokerButton(deal, "btnMax", "Max");
            var doubleUp = Child(view.gameObject, "groupDouble");
            view.btnDouble = PokerButton(doubleUp, "btnDouble", "Gấp đôi");
            view.btnCollect = PokerButton(doubleUp, "btnCollect", "Nhận thưởng");
            view.btnBig = PokerButton(doubleUp, "btnBig", "Lớn");
            view.btnSmall = PokerButton(doubleUp, "btnSmall", "Nhỏ");
            doubleUp.SetActive(false);

            // The pay table: a row per winning hand with its reward at the current stake and its light.
            view.lstBetResult = new List<Text>();
            view.lstLight = new List<GameObject>();
            for (int i = 1; i < PokerHands.Length; i++)
            {
                var row = Child(view.gameObject, PokerHands[i]);
                view.lstBetResult.Add(Add<Text>(row, "reward"));
                view.lstLight.Add(PokerLabel(row, "sáng", false));
            }

            view.lstCards = new List<SuperPokerCardView>();
            for (int i = 0; i < 5; i++)
            {
                var card = Add<SuperPokerCardView>(view.gameObject, "Card" + i);
                card.cardSprite = PokerCardFace.On(card.gameObject);
                card.objHold = PokerLabel(card.gameObject, "Giữ", false);
                card.objWin = PokerLabel(card.gameObject, "Thắng", false);
                view.lstCards.Add(card);
            }

            view.groupResult = Add<CanvasGroup>(view.gameObject, "groupResult");
            view.lstResultImage = new List<GameObject>();
            for (int i = 1; i < PokerHands.Length; i++) view.lstResultImage.Add(PokerLabel(view.groupResult.gameObject, PokerHands[i], false));
            view.objGoldEffect = Child(view.gameObject, "objGoldEffect");
            view.objGoldEffect.SetActive(false);
        }

        static GameObject PokerLabel(GameObject parent, string text, bool active)
        {
            var label = Add<Text>(parent, text);
            label.text = text;
            label.gameObject.SetActive(active);
            return label.gameObject;
        }

        static Button PokerButton(GameObject group, string name, string caption)
        {
            var button = Add<Button>(group, name);
            PokerLabel(button.gameObject, caption, true);
            return button;
        }
    }

    /// <summary>
    /// Writes the face a card image shows (its sprite, "card_number_suit") as text, as the screen would draw it:
    /// "J♠", "10♥", "úp" for the back.
    /// </summary>
    public class PokerCardFace : MonoBehaviour
    {
        static readonly string[] Numbers = { "úp", "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        static readonly string[] Suits = { "♠", "♣", "♦", "♥" };

        Image image;
        Text face;

        public static Image On(GameObject card)
        {
            var shown = card.AddComponent<PokerCardFace>();
            shown.image = Part<Image>(card, "cardSprite");
            shown.face = Part<Text>(card, "face");
            return shown.image;
        }

        static T Part<T>(GameObject card, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(card.transform, false);
            return go.AddComponent<T>();
        }

        void Update()
        {
            string[] parts = image.sprite == null ? new string[0] : image.sprite.name.Split('_');
            int number, suit;
            if (!image.enabled || parts.Length != 3 || !int.TryParse(parts[1], out number) || !int.TryParse(parts[2], out suit)) face.text = string.Empty;
            else face.text = number == 0 ? Numbers[0] : Numbers[number % Numbers.Length] + Suits[suit % Suits.Length];
        }
    }
}
