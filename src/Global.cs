/// <summary>
/// Shared slot-machine constants.
/// </summary>
public static class Global
{
    /// <summary>
    /// Slot symbol indices that carry an effect (see ReelView.ShowEffect); other indices are plain
    /// symbols.
    /// </summary>
    public enum SymbolType
    {
        ExpandWild = 0,
        Wild = 8,
        Scatter = 9,
        FreeSpin = 10
    }
}
