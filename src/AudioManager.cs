using DarkTonic.MasterAudio;

/// <summary>
/// Plays the game's sounds and background themes through MasterAudio. Like the rest of the game
/// it does nothing while no MasterAudio instance is loaded (sound off).
/// </summary>
public static class AudioManager
{
    /// <summary>
    /// Off while the player has muted the game (the "SoundMute" preference).
    /// </summary>
    public static bool IsSoundEnabled = true;

    /// <summary>
    /// Plays one variation (type) of a MasterAudio sound group.
    /// </summary>
    public static void PlaySound(SoundGroup group, SoundType type)
    {
        if (!IsSoundEnabled || MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.PlaySound(group.ToString(), 1f, null, 0f, type.ToString());
    }

    /// <summary>
    /// Switches the background music to the playlist of the theme.
    /// </summary>
    public static void PlayTheme(SoundTheme theme)
    {
        if (MasterAudio.Instance == null)
        {
            return;
        }
        MasterAudio.ChangePlaylistByName(theme.ToString(), true);
    }

    public static void EnableSound(bool enable)
    {
        IsSoundEnabled = enable;
        if (enable)
        {
            MasterAudio.UnmuteEverything();
        }
        else
        {
            MasterAudio.MuteEverything();
        }
    }
}
