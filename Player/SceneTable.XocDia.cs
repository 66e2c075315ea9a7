// The Player's scene table: the "XocDia" scene (the table: seats, slots, bottom bar, menu, chat, history, dealer
// timer, standing players), the Xoc Dia room pickers of the "Lobby" scene, and the pools they spawn from.
using Assets.Scripts.XocDia.Views.Lobby;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class SceneTable
    {
        /// <summary>Seat 0 is the dealer's; the server stand-in seats six players around it.</summary>
        const int XocDiaSeats = 7;

        static partial void XocDia(string scene)
        {
            if (scene == null)
            {
                // Chips are named by their place in the room's chip list, "1" the smallest.
                for (int i = 1; i <= 6; i++) Pool("XocDiaChip", i.ToString(), typeof(ChipView));
                Pool("MoneyEffect", "Vang", typeof(Text));
                Pool("MoneyEffect", "Do", typeof(Text));
                Pool("MoneyEffect", "Exp", typeof(TextMeshProUGUI));
                Pool("ChatMessage", "ChatPopup", typeof(ChatPopupItem));
                Pool("ChatMessage", "QuickChatItem", typeof(QuickChatItemView));
                // Quick emotes "#01".."#20" play these.
                for (int i = 1; i <= 20; i++) Pool("ChatEmotion", "ChatEmotion" + i.ToString("00"), typeof(SkeletonAnimation));
                Pool("PlayerStand", "Seat", typeof(SeatView));
                Pool("Lobby", "RoomByBet", typeof(RoomByBetView));
                Pool("Lobby", "Lobby Item", typeof(LobbyItemView));
                Pool("Lobby", "Room Item", typeof(RoomItemView));
                Pool(LoopScrollPrefabSource.PoolName, "XocDiaHistoryItem", typeof(HistoryItemView));
                Size("XocDiaMainView.lstSlot", 6);
                Size("XocDiaMainView.lstCoin", 4);
                // One chip button per chip of the room (the server stand-in gives four).
                Size("XocDiaBottomView.lstCurrentBet", 4);
                Size("XocDiaBottomView.lstCurrentBetMoney", 4);
                Size("XocDiaBottomView.lstBetSprite", 1);
                Size("RoomByBetView.sprites", 1);
                Size("LobbyItemView.lstIcon", 2);
                // One result icon per count of white coins (0 to 4).
                Size("HistoryItemView.objResultOther", 5);
                if (!EngineHost.ArraySizes.ContainsKey("VipImageView.lstVipSprite")) Size("VipImageView.lstVipSprite", 10);
                return;
            }

            if (scene == "Lobby")
            {
                XocDiaLobby();
                return;
            }

            if (scene != "XocDia") return;
            Root("DialogManager", typeof(DialogManager));
            Root("XocDiaGameManager", typeof(XocDiaGameManager));
            var main = Root("XocDiaMainView", typeof(XocDiaMainView)).GetComponent<XocDiaMainView>();
            // Seats in id order, each with its player's name and money on the info panel a free seat hides.
            main.lstSeat = new System.Collections.Generic.List<SeatView>();
            for (int i = 0; i < XocDiaSeats; i++)
            {
                var seat = Add<SeatView>(main.gameObject, "Seat" + i);
                seat.objInfo = Child(seat.gameObject, "objInfo");
                seat.txtUsername = Add<Text>(seat.objInfo, "txtUsername");
                seat.txtMoney = Add<Text>(seat.objInfo, "txtMoney");
                main.lstSeat.Add(seat);
            }
            Root("XocDiaBottomView", typeof(XocDiaBottomView));

            // The table's pop-ups sit on its canvas and start closed; their buttons open them.
            var canvas = Root("XocDiaCanvas");
            var menu = Add<InGameMenuView>(canvas, "InGameMenuView");
            menu.gameObject.SetActive(false);
            main.inGameMenuView = menu;

            var chatPopup = Add<UIPopUp>(canvas, "ChatPopup");
            var chat = Add<ChatView>(chatPopup.gameObject, "ChatView");
            chat.popup = chatPopup;
            main.chatView = chat;

            main.historyView = XocDiaHistory(canvas);
            main.timeToShakeView = Add<TimeToShakeView>(canvas, "TimeToShakeView");
            main.playerStandView = Add<PlayerStandView>(canvas, "PlayerStandView");
        }

        /// <summary>
        /// The history pop-up: its two tabs (own rounds, rounds as dealer), each a list of HistoryItemView rows;
        /// the tab toggles switch the panels as the scene wires them.
        /// </summary>
        static HistoryView XocDiaHistory(GameObject canvas)
        {
            var history = Add<HistoryView>(canvas, "HistoryView");
            var panelHistory = Child(history.gameObject, "panelHistory");
            var panelMaster = Child(history.gameObject, "panelMasterHistory");
            panelMaster.SetActive(false);
            history.panelHistory = panelHistory;
            history.panelMasterHistory = panelMaster;

            var play = Add<PlayHistoryView>(panelHistory, "PlayHistoryView");
            play.scrollHistory = XocDiaHistoryList(play.gameObject);
            var master = Add<MasterHistoryView>(panelMaster, "MasterHistoryView");
            master.scrollHistory = XocDiaHistoryList(master.gameObject);

            history.tgTabHistory = Add<Toggle>(history.gameObject, "tgTabHistory");
            history.tgTabMasterHistory = Add<Toggle>(history.gameObject, "tgTabMasterHistory");
            var tabs = Add<ToggleGroup>(history.gameObject, "Tabs");
            history.tgTabHistory.group = tabs;
            history.tgTabMasterHistory.group = tabs;
            history.tgTabHistory.onValueChanged.AddListener(panelHistory.SetActive);
            history.tgTabMasterHistory.onValueChanged.AddListener(panelMaster.SetActive);
            return history;
        }

        static LoopVerticalScrollRect XocDiaHistoryList(GameObject view)
        {
            var list = Add<LoopVerticalScrollRect>(view, "scrollHistory");
            list.prefabSource.prefabName = "XocDiaHistoryItem";
            return list;
        }

        /// <summary>
        /// The bet list pop-up that the Xoc Dia tiles of both lobbies open, and the lobby list with its room list
        /// on the legacy lobby's first page.
        /// </summary>
        static void XocDiaLobby()
        {
            var lobby = Object.FindObjectOfType<LobbyMainView>();
            var content = Object.FindObjectOfType<LobbyContentView>();
            GameObject parent = lobby != null ? lobby.gameObject : content != null ? content.gameObject : Root("XocDiaLobby");
            var rooms = Add<LobbyRoomView>(parent, "LobbyRoomView");
            if (lobby != null) lobby.lobbyRoomView = rooms;
            if (content != null)
            {
                content.lobbyRoomView = rooms;
                var roomList = Add<RoomListView>(content.gameObject, "RoomListView");
                Add<LobbyListView>(content.gameObject, "LobbyListView").roomListController = roomList;
            }
        }
    }
}
