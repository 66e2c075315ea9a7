/// <summary>
/// Betting spots of the Xoc Dia table; the value is the slot id sent with a bet (0 even, 1 odd,
/// then the four-of-a-colour and three-of-a-colour spots).
/// </summary>
public enum SlotEnum
{
    EVEN = 0,
    ODD = 1,
    FOUR_WHITE = 2,
    FOUR_RED = 3,
    THREE_WHITE = 4,
    THREE_RED = 5
}
