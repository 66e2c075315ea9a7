/*
 * Builds the milestone bar for daily points: the slider shows current over max, and one pooled
 * icon is spawned for every multiple of 10 up to max, visible only when a Point has that exact
 * value. Each rebuild despawns the previous icons first.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MissionPointController : MonoBehaviour
{
    public Slider slider;
    public RectTransform container;

    private readonly List<Transform> childs = new List<Transform>();

    public void setUp(int current, int max, List<Point> points, UnityAction<int> onSelected)
    {
        DespawnAll();
        slider.value = (float)current / max;
        // With max 35 and current 20, icons 10, 20 and 30 are spawned; when each has a matching
        // Point, 10 is grayed, 20 is highlighted, and 20 and 30 stay ungrayed.
        for (int i = 10; i <= max; i = i + 10)
        {
            Transform childTransform = PathologicalGames.PoolManager.Pools["Points"].Spawn("PointIconView", container);
            childTransform.SetAsLastSibling();
            MisionBaoDanhIconView icon = childTransform.gameObject.GetComponent<MisionBaoDanhIconView>();
            icon.setTitle("" + i);

            if (this.containPoint(i, points))
            {
                icon.Init(i >= current, i == current, i, onSelected);
                icon.setVisible(true);
            }
            else
            {
                // Hidden icons are still spawned and tracked, so they are despawned on the next
                // rebuild.
                icon.setVisible(false);
            }

            childs.Add(childTransform);
        }
    }

    private void DespawnAll()
    {
        int count = childs.Count;
        for (int i = 0; i < count; i++)
        {
            PathologicalGames.PoolManager.Pools["Points"].Despawn(childs[i], container);
        }
        childs.Clear();
    }

    private bool containPoint(int point, List<Point> points)
    {
        int count = points.Count;
        for (int i = 0; i < count; i++)
        {
            if (point == points[i].point)
            {
                return true;
            }
        }
        return false;
    }
}
