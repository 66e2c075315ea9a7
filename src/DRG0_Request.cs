/*
 * Carries one roomId and is declared in the global namespace, so it needs no using directive.
 */
using Assets.Scripts.Core.Network;

public class DRG0_Request : RequestBase
{
    public int roomId { get; set; }
    public DRG0_Request() { }
}
