// Stand-in for the Boomlagoon.JSON and JetBrains.Annotations libraries (not available here): marker types so their usings compile.
namespace Boomlagoon.JSON
{
    public static class BoomlagoonMarker
    {
    }
}

namespace JetBrains.Annotations
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : System.Attribute
    {
    }
}
