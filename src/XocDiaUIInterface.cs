using Assets.Scripts.XocDia.Controllers.Entity;

/// <summary>
/// What XocDiaGameManager asks the table screen to show. The game manager keeps the players, seats
/// and slots; the implementer (XocDiaMainView) only draws them.
/// </summary>
public interface XocDiaUIInterface
{
    void UserJoinRoom(XocDiaGamePlayInfo info);

    void UserOutRoom();

    void UpdateRoomInfo(XocDiaGamePlayInfo info);

    void UpdateNumberPlayerView(int standCount);

    void UpdateUserSeatDown(int seatId, Player player);

    void UpdateUserStandUp(string userId);

    /// <summary>
    /// A null player empties the seat.
    /// </summary>
    void UpdatePlayerSeat(int seatId, Player player);

    /// <summary>
    /// money is the player's total stake on the table this round (0 from the pushes).
    /// </summary>
    void UpdateUserMoney(int seatId, Player player, long money);

    void UpdatePlayerBet(Player player, Bet bet);

    void UpdateBetStatus(bool canBet);

    void StepChange(Step step);

    void MasterCanCua(Step step);

    void NotifyMasterSellSlot(Step step, int slotId);

    void NotifyMasterSellSlotSuccess(int slotId);

    void PushMasterSellSlotSuccess(int slotId);

    void NotifyMasterRequested();

    void PlayerBuySlot(BuySlotPush push);

    void BuySlotSuccess(User user);

    void PlayerOpenBowl(int[] dices, string userName);

    void Pay(PayResponse response);

    void MoveCashToSlot(int slotId, long money, int seatId, string userId);

    /// <summary>
    /// Returns the slot's total bet after the chips went back.
    /// </summary>
    long MoveCashToSeat(long money, long winMoney, int slotId, int seatId, string userId);

    void ShowPlayerChatMessage(string userId, string message);
}
