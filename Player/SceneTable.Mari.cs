// The Player's scene table: the list sizes of the two Mari fruit machines. Their views are spawned by TopManager
// (ShowGameSlotsMari / ShowGameSlotsMariHK) over whichever scene is open, so no scene holds them, and they spawn
// nothing from pools.
namespace Player
{
    public static partial class SceneTable
    {
        static partial void Mari(string scene)
        {
            if (scene != null) return;
            // The ring of 24 lights, the 8 symbol bets with their multipliers, the 3 credit prices the server
            // offers (each price text's parent is shown or hidden by the count of prices) and the two rings of
            // 12 lights beside the multipliers.
            Size("MariSlotsMainView.lstSlots", 24);
            Size("MariSlotsMainView.lstBet", 8);
            Size("MariSlotsMainView.lstBetResult", 8);
            Size("MariSlotsMainView.lstCreditPriceText", 3);
            Size("MariSlotsMainView.lstLightBig", 12);
            Size("MariSlotsMainView.lstLightSmall", 12);
            // HK: the same ring and bets, 3 colour bets on a ring of 3 colour lights, and the lucky ring of 8.
            Size("SlotsMariHKMainView.lstSlots", 24);
            Size("SlotsMariHKMainView.lstBet", 8);
            Size("SlotsMariHKMainView.lstCreditPriceText", 3);
            Size("SlotsMariHKMainView.lstBetColor", 3);
            Size("SlotsMariHKMainView.lstSlotsColor", 3);
            Size("SlotsMariHKMainView.lstSlotsLucky", 8);
        }
    }
}
