// Stand-in for UnityEngine.RectTransform (Unity engine, not rebuilt here).
namespace UnityEngine
{
    /// <summary>Transform of a UI element; its rectangle values are stored as given (no layout).</summary>
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition { get; set; } = Vector2.zero;

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        /// <summary>The rectangle in local space, from sizeDelta and pivot.</summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        internal override void CopyLocalFrom(Transform source)
        {
            base.CopyLocalFrom(source);
            if (source is RectTransform r)
            {
                sizeDelta = r.sizeDelta;
                anchoredPosition = r.anchoredPosition;
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
            }
        }
    }
}
