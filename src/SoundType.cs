/// <summary>
/// Variations of a sound group played through AudioManager.
/// </summary>
public enum SoundType
{
    ChipFly
}
