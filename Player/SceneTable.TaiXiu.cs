// The Player's scene table: the Tai Xiu mini game's pools and list sizes. Its views are spawned by TopManager
// (ShowGameMiniTaiXiu) over whichever scene is open, so no scene holds them.
namespace Player
{
    public static partial class SceneTable
    {
        static partial void TaiXiu(string scene)
        {
            if (scene != null) return;
            // Chips flying to a side's total, history dots (Tai/Xiu) and graph points (HTai/HXiu), top rows.
            Pool("TXMiniBetMoney", "BetMoney", typeof(BetMoneyItemView));
            Pool("MiniTaiXiuHistory", "Tai", typeof(MiniTaiXiuHistoryItemView));
            Pool("MiniTaiXiuHistory", "Xiu", typeof(MiniTaiXiuHistoryItemView));
            Pool("MiniTaiXiuHistory", "HTai", typeof(GrapthItemView));
            Pool("MiniTaiXiuHistory", "HXiu", typeof(GrapthItemView));
            Pool("TXMTopPlayer", "TXMTopPlayerItem", typeof(TaiXiuTopPlayerItemView));
            // Three dice shown from six faces; the round detail lists up to 20 stakes per side.
            Size("TaiXiuMiniView.lstResultImage", 3);
            Size("TaiXiuMiniView.lstResultSprite", 6);
            Size("MiniTaiXiuHistoryDetail.lstResultImage", 3);
            Size("MiniTaiXiuHistoryDetail.lstResultSprite", 6);
            Size("MiniTaiXiuHistoryDetail.lstSlotTai", 20);
            Size("MiniTaiXiuHistoryDetail.lstSlotXiu", 20);
        }
    }
}
