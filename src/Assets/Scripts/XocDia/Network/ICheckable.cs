namespace Assets.Scripts.XocDia.Network
{
    /// <summary>
    /// A decoded reply that can tell whether it has the expected shape.
    /// </summary>
    public interface ICheckable
    {
        bool valid();
    }
}
