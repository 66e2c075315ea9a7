/// <summary>
/// Background music playlists: the lobby's and the game table's.
/// </summary>
public enum SoundTheme
{
    Lobby,
    InGame
}
