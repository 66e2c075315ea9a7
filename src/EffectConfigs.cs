/// <summary>
/// Durations of the UI effects, in seconds.
/// </summary>
public static class EffectConfigs
{
    /// <summary>
    /// Slide or fade of a whole view when it is shown or hidden.
    /// </summary>
    public static float TransformViewDuration = 0.3f;

    /// <summary>
    /// Delay between the items of a list that appear one after another.
    /// </summary>
    public static float TransformViewItemDelay = 0.05f;

    /// <summary>
    /// Flight of a chip between a seat and a betting spot.
    /// </summary>
    public static float ChipFlyTime = 0.5f;

    /// <summary>
    /// How long a notification stays on screen when the caller gives no time.
    /// </summary>
    public static float NotificationLifeTime = 3f;

    /// <summary>
    /// Slide of a notification in and out.
    /// </summary>
    public static float NotificationTweenTime = 0.3f;

    /// <summary>
    /// Show and hide tween of a popup panel.
    /// </summary>
    public static float PopupPanelTweenTime = 0.25f;
}
