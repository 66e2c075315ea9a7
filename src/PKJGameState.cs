/// <summary>
/// States of a super poker round: deal the cards, hold some, then optionally double up by
/// guessing big or small, and pay.
/// </summary>
public enum PKJGameState
{
    DEAL,
    HOLD,
    DOUBLE,
    BIG_OR_SMALL,
    PAY
}
