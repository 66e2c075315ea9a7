// Stand-in for the Boomlagoon.JSON library (not available here): a marker type so its using compiles.
namespace Boomlagoon.JSON
{
    public static class BoomlagoonMarker
    {
    }
}
