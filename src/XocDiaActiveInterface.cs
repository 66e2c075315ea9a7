/// <summary>
/// The table actions the screen asks of XocDiaGameManager (which implements this interface).
/// </summary>
public interface XocDiaActiveInterface
{
    void RoomEnter(int roomId, int seatId);

    void RoomGetInvited();

    void OutRoom();

    void SeatJoinRandom();

    void OpenBowl();

    void BuySlot(int slotType);

    void ForceShakeBowl();

    int GetRoomId();
}
