namespace Assets.Scripts.XocDia.Network.DRG
{
    /// <summary>
    /// Adds nothing to SlotTableInfo, so it has exactly that class's slot, forest-slot, dog,
    /// total-bet and user fields.
    /// </summary>
    public class DRG1_Response : SlotTableInfo
    {
    }
}
