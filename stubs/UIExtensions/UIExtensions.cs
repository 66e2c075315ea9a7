// Stand-in for the Unity UI Extensions plug-in (UnityEngine.UI.Extensions, not available here): UIPolygon, UILineTextureRenderer, ScrollSnap; state only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    /// <summary>A filled polygon whose vertices sit at VerticesDistances (0..1) of the radius.</summary>
    public class UIPolygon : MaskableGraphic
    {
        // Five sides by default: the project's stats graph writes five distances (the last entry closes the outline).
        public int sides = 5;
        public float rotation;
        public float[] VerticesDistances = new float[] { 1f, 1f, 1f, 1f, 1f, 1f };
    }

    /// <summary>A line through Points.</summary>
    public class UILineTextureRenderer : MaskableGraphic
    {
        private Vector2[] m_points = new Vector2[0];

        public Vector2[] Points
        {
            get { return m_points; }
            set
            {
                m_points = value ?? new Vector2[0];
                SetAllDirty();
            }
        }
    }

    /// <summary>The legacy page-snapping scroller: ChangePage moves to a page and raises onPageChange.</summary>
    public class ScrollSnap : UIBehaviour
    {
        public delegate void PageSnapChange(int page);

        public event PageSnapChange onPageChange;

        public void ChangePage(int page)
        {
            if (onPageChange != null)
            {
                onPageChange(page);
            }
        }
    }
}
