// The Player's scene table: the "SlotMachine{N}" scenes (the machine with its reels, lines, line picker, bonus
// panels and bonus wheel), the Slot 33 view that TopManager shows (kept under it, as the engine would otherwise
// give each reel symbol a game view of its own), and the list sizes of the VQMM wheel view that TopManager spawns.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    public static partial class SceneTable
    {
        /// <summary>Reels and lines of the slot machine (5x3, 20 lines), of Slot 33 (3x3, 8 lines) and of the mini slot.</summary>
        const int SlotMachineReels = 5, SlotMachineLines = 20, Slot33Reels = 3, Slot33Lines = 8, MiniSlotReels = 3;

        static partial void Slots(string scene)
        {
            if (scene == null)
            {
                // Effects of the special symbols: expanding wild 0, wild 8, scatter 9, free spin 10.
                foreach (int symbol in new[] { 0, 8, 9, 10 }) Pool("SlotMachineEffect", "Effect" + symbol, typeof(Image));
                // Symbols 0-10 (and their free-spin faces), the mini slot's 0-5; Slot 33's 0-6 and its bonus row's 0-2.
                Size("SlotMachineMainView.lstSymbolSprite", 11);
                Size("SlotMachineMainView.lstFreeSpinSymbolSprite", 11);
                Size("SlotMachineMainView.lstMiniGameSprite", 6);
                Size("Slot33MainView.lstSymbolSprite", 7);
                Size("Slot33MainView.lstFreeSpinSymbolSprite", 7);
                Size("Slot33MainView.lstBonusSprite", 3);
                // The wheel view: a Ring wheel and a Xu wheel, ten history lines.
                Size("VQMMMainView.lstWheel", 2);
                Size("VQMMMainView.lstHistoryText", 10);
                return;
            }

            if (scene == "Loading" || scene == "Lobby")
            {
                Slot33UnderTopManager();
                return;
            }

            if (scene.StartsWith("SlotMachine") && int.TryParse(scene.Substring("SlotMachine".Length), out _))
            {
                SlotMachineScene();
            }
        }

        static void SlotMachineScene()
        {
            Root("DialogManager", typeof(DialogManager));
            var main = Root("SlotMachineMainView", typeof(SlotMachineMainView)).GetComponent<SlotMachineMainView>();
            var noSlot33 = None<Slot33MainView>();
            main.lstReel = SlotReels(main.gameObject, SlotMachineReels, main, noSlot33, false);
            main.lstLineRender = SlotLineRenders(main.gameObject, SlotMachineLines);

            // Pay table with its scatter page, and the bonus panels; all closed until their buttons or a bonus open them.
            main.objPayTable = Child(main.gameObject, "objPayTable");
            var title = Add<Text>(main.objPayTable, "Title");
            title.text = "BẢNG THƯỞNG";
            main.scatterTable = Add<ScatterTable>(main.objPayTable, "ScatterTable");
            main.scatterTable.Title = title;
            main.scatterTable.gameObject.SetActive(false);
            main.objPayTable.SetActive(false);
            main.objTreasure = Child(main.gameObject, "objTreasure");
            main.objDouble = Child(main.gameObject, "objDouble");
            main.objMiniSlot = Child(main.gameObject, "objMiniSlot");
            main.lstMiniReel = SlotReels(main.objMiniSlot, MiniSlotReels, main, noSlot33, true);
            Add<Text>(main.objTreasure, "Title").text = "CHỌN 3 RƯƠNG BÁU";
            Add<Text>(main.objMiniSlot, "Title").text = "QUAY SLOT MINI";
            Add<Text>(main.objDouble, "Title").text = "GẤP ĐÔI LƯỢT QUAY MIỄN PHÍ: TÀI HAY XỈU?";
            main.objTreasure.SetActive(false);
            main.objDouble.SetActive(false);
            main.objMiniSlot.SetActive(false);

            // The line picker and the bonus wheel are pop-ups of the machine's canvas.
            var canvas = Root("SlotMachineCanvas");
            var picker = Child(canvas, "SelectLineView", typeof(UIPopUp), typeof(SelectLineView)).GetComponent<SelectLineView>();
            picker.popUpView = picker.GetComponent<UIPopUp>();
            Add<Text>(picker.gameObject, "Title").text = "CHỌN DÒNG";
            picker.lstLine = new List<Toggle>();
            for (int i = 1; i <= SlotMachineLines; i++) picker.lstLine.Add(Add<Toggle>(picker.gameObject, "Line " + i));
            main.selectLineView = picker;
            var wheel = Add<VQMMMiniView>(canvas, "VQMMMiniView");
            Add<Text>(wheel.gameObject, "Title").text = "VÒNG QUAY MAY MẮN";
            wheel.slotMachineMainView = main;
            main.vqmmMiniView = wheel;
        }

        /// <summary>
        /// TopManager takes the Slot 33 view from its children before spawning one; built here, each symbol
        /// names that view and no slot machine.
        /// </summary>
        static void Slot33UnderTopManager()
        {
            var top = TopManager.Instance != null ? TopManager.Instance : Object.FindObjectOfType<TopManager>();
            if (top == null || top.GetComponentInChildren<Slot33MainView>(true) != null) return;
            var view = Add<Slot33MainView>(top.gameObject, "Slot33MainView");
            var noMachine = None<SlotMachineMainView>();
            view.lstReel = SlotReels(view.gameObject, Slot33Reels, noMachine, view, false);
            view.lstBonusSymbol = new List<SymbolView>();
            for (int i = 0; i < Slot33Reels; i++)
            {
                var bonus = Symbol(view.gameObject, "Bonus " + i, noMachine, view, false);
                bonus.symbolType = SymbolView.SymbolType.Bonus;
                view.lstBonusSymbol.Add(bonus);
            }
            view.lstLineRender = SlotLineRenders(view.gameObject, Slot33Lines);
        }

        static List<ReelView> SlotReels(GameObject parent, int count, SlotMachineMainView machine, Slot33MainView slot33, bool miniGame)
        {
            var reels = new List<ReelView>();
            for (int i = 0; i < count; i++)
            {
                var reel = Add<ReelView>(parent, (miniGame ? "MiniReel " : "Reel ") + i);
                reel.lstSymbol = new List<SymbolView>();
                for (int row = 0; row < 3; row++) reel.lstSymbol.Add(Symbol(reel.gameObject, "Symbol " + row, machine, slot33, miniGame));
                reels.Add(reel);
            }
            return reels;
        }

        static SymbolView Symbol(GameObject parent, string name, SlotMachineMainView machine, Slot33MainView slot33, bool miniGame)
        {
            var symbol = Child(parent, name, typeof(Image), typeof(SymbolView)).GetComponent<SymbolView>();
            symbol.SlotMachineMainView = machine;
            symbol.Slot33MainView = slot33;
            symbol.isSymbolMiniGame = miniGame;
            return symbol;
        }

        static List<SlotLineRender> SlotLineRenders(GameObject parent, int count)
        {
            var lines = new List<SlotLineRender>();
            for (int i = 1; i <= count; i++) lines.Add(Child(parent, "Line " + i, typeof(Image), typeof(SlotLineRender)).GetComponent<SlotLineRender>());
            return lines;
        }
    }
}
