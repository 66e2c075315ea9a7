/// <summary>
/// How a UIPopUp panel appears: sliding along x, sliding along y, or scaling up.
/// </summary>
public enum TweenType
{
    MoveX,
    MoveY,
    Scale
}
