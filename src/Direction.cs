/// <summary>
/// How a UIPage slides in: from the left, from the right, or in place.
/// </summary>
public enum Direction
{
    Center,
    LeftToRight,
    RightToLeft
}
