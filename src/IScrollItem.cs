namespace Assets.Scripts.XocDia.Network.IAP
{
    /// <summary>
    /// Marks an item view of a scroll list.
    /// </summary>
    public interface IScrollItem
    {
    }
}
