/// <summary>
/// The games of the client. GameHelper maps them to the server's game ids ("xdg", "txm", ...)
/// and to their asset bundle names.
/// </summary>
public enum GameEnum
{
    XocDia,
    TaiXiu,
    PokerMini,
    VQMM,
    PokerLongHo,
    SuperPoker,
    SlotsMari,
    SlotsHK,
    SlotMachine,
    Slot33,
    DogRacing
}
