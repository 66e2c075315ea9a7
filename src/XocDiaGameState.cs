/// <summary>
/// Names ten integer state codes, 0 through 9, as shared constants for the game's state.
/// </summary>
internal class XocDiaGameState
{
	public const int IDLENEWROUND = 0;
	public const int SHAKE_BOWL = 1;
	public const int BET = 2;
	public const int STOP_BET = 3;
	public const int MASTER = 4;
	public const int BUYSLOT = 5;
	public const int USER_BOWL = 6;
	public const int OPEN_BOWL = 7;
	public const int PAY = 8;
	public const int MASTER_SEAT = 9;
}
