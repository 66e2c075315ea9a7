/// <summary>
/// MasterAudio sound groups played through AudioManager.
/// </summary>
public enum SoundGroup
{
    Sound
}
