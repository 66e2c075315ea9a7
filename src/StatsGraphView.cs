/*
 * Draws a dog's five stats as a polygon. Each stat divided by 10 becomes one vertex distance, so a
 * speed of 7 gives 0.7. The graphic is then marked dirty so it redraws.
 */
using Assets.Scripts.XocDia.Network.DRG;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class StatsGraphView : MonoBehaviour
{
    public UIPolygon graph;
    internal void SetData(Dog data)
    {
        graph.VerticesDistances[0] = data.speed / 10f;
        graph.VerticesDistances[1] = data.stamina / 10f;
        graph.VerticesDistances[2] = data.strength / 10f;
        graph.VerticesDistances[3] = data.control / 10f;
        graph.VerticesDistances[4] = data.acceleration / 10f;
        graph.SetAllDirty();
    }

    private void OnEnable()
    {
        // Marked dirty again when shown, so the polygon is rebuilt with the current distances.
        graph.SetAllDirty();
    }
}
