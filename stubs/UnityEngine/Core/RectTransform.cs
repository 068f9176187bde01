// Stands in for the Unity engine's UnityEngine.RectTransform: anchors, pivot, size and the rect they give (no layout pass).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        Vector2 anchored;
        Vector2 delta = new Vector2(100f, 100f);
        Vector2 min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition { get => anchored; set => anchored = value; }
        public Vector2 sizeDelta { get => delta; set => delta = value; }
        public Vector2 anchorMin { get => min; set => min = value; }
        public Vector2 anchorMax { get => max; set => max = value; }
        public Vector2 pivot { get => piv; set => piv = value; }

        Rect ParentRect => parentTransform is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        public Rect rect
        {
            get
            {
                var parentSize = ParentRect.size;
                var size = Vector2.Scale(parentSize, max - min) + delta;
                return new Rect(-piv.x * size.x, -piv.y * size.y, size.x, size.y);
            }
        }

        Vector2 AnchorReference
        {
            get
            {
                var p = ParentRect;
                var point = min + Vector2.Scale(max - min, piv);
                return p.min + Vector2.Scale(p.size, point);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            var xy = AnchorReference + anchored;
            return new Vector3(xy.x, xy.y, lp.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            anchored = new Vector2(value.x, value.y) - AnchorReference;
            lp.z = value.z;
        }

        internal override void CopyLocal(Transform other)
        {
            base.CopyLocal(other);
            if (other is RectTransform r)
            {
                anchored = r.anchored; delta = r.delta; min = r.min; max = r.max; piv = r.piv;
            }
            else SetLocalPosition(other.GetLocalPosition());
        }
    }
}
