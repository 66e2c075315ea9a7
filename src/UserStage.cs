/// <summary>
/// What the local user is at a Xoc Dia table: watching, seated, the master (banker), or a player
/// who is in the game without a chair.
/// </summary>
public enum UserStage
{
    VIEW,
    SEAT,
    MASTER,
    PLAYER_NOT_CHAIR
}
