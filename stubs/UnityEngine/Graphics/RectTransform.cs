// Stand-in for UnityEngine.RectTransform (Unity engine): a Transform with a rectangle, anchors and pivot for UI layout.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        // Where the rectangle's corners are anchored, as fractions of the parent rectangle.
        [field: SerializeField]
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        [field: SerializeField]
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        // The point of the rectangle that sits at its position, as fractions of its size.
        [field: SerializeField]
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        // The size beyond what the anchors span (the whole size when both anchors are the same point).
        [field: SerializeField]
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // The pivot's position relative to the anchor reference point in the parent rectangle (kept in localPosition).
        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 local = localPosition;
                Vector2 reference = AnchorReference();
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                Vector3 local = localPosition;
                Vector2 reference = AnchorReference();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, local.z);
            }
        }

        // Width and height of the rectangle: sizeDelta plus the part of the parent that the anchors span.
        internal Vector2 RectSize
        {
            get
            {
                Vector2 parentSize = ParentSize();
                return new Vector2(sizeDelta.x + parentSize.x * (anchorMax.x - anchorMin.x),
                    sizeDelta.y + parentSize.y * (anchorMax.y - anchorMin.y));
            }
        }

        private Vector2 ParentSize()
        {
            RectTransform parentRect = parent as RectTransform;
            return parentRect != null ? parentRect.RectSize : new Vector2(0f, 0f);
        }

        // The point in the parent's local space that anchoredPosition is measured from.
        private Vector2 AnchorReference()
        {
            RectTransform parentRect = parent as RectTransform;
            if (parentRect == null)
            {
                return new Vector2(0f, 0f);
            }
            Vector2 size = parentRect.RectSize;
            Vector2 parentPivot = parentRect.pivot;
            float ax = anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x;
            float ay = anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y;
            return new Vector2((ax - parentPivot.x) * size.x, (ay - parentPivot.y) * size.y);
        }
    }
}
