// Stand-in for Unity's RectTransform (not the real engine): only what the game's scripts call.
// Every canvas is a screen-space overlay, so a UI object's world position is in screen pixels
// (0,0 bottom left). Scale and rotation do not affect UI rectangles in this stand-in.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchoredPosition = Vector2.zero;
        private Vector2 m_SizeDelta = new Vector2(100, 100);
        internal float z;

        internal RectTransform() { }

        internal override void CopyStateFrom(Transform s)
        {
            base.CopyStateFrom(s);
            if (s is RectTransform r)
            {
                m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_Pivot = r.m_Pivot;
                m_AnchoredPosition = r.m_AnchoredPosition; m_SizeDelta = r.m_SizeDelta; z = r.z;
            }
        }

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                Vector2 d = value - offsetMin;
                m_SizeDelta -= d;
                m_AnchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                Vector2 d = value - offsetMax;
                m_SizeDelta += d;
                m_AnchoredPosition += Vector2.Scale(d, m_Pivot);
            }
        }

        // The parent's rectangle in screen pixels (the screen for a RectTransform without RectTransform parent).
        private Rect ParentRect() => parentT is RectTransform p ? p.ScreenRect() : new Rect(0, 0, Screen.width, Screen.height);

        private void Layout(out Vector2 pivotPoint, out Vector2 size)
        {
            Rect pr = ParentRect();
            Vector2 lo = pr.min + Vector2.Scale(pr.size, m_AnchorMin);
            Vector2 hi = pr.min + Vector2.Scale(pr.size, m_AnchorMax);
            size = (hi - lo) + m_SizeDelta;
            pivotPoint = lo + Vector2.Scale(hi - lo, m_Pivot) + m_AnchoredPosition;
        }

        // This object's rectangle in screen pixels.
        internal Rect ScreenRect()
        {
            Layout(out Vector2 p, out Vector2 size);
            Vector2 min = p - Vector2.Scale(size, m_Pivot);
            return new Rect(min.x, min.y, size.x, size.y);
        }

        // As in Unity: local to the pivot.
        public Rect rect
        {
            get
            {
                Layout(out _, out Vector2 size);
                return new Rect(-size.x * m_Pivot.x, -size.y * m_Pivot.y, size.x, size.y);
            }
        }

        public override Vector3 position
        {
            get { Layout(out Vector2 p, out _); return new Vector3(p.x, p.y, z); }
            set
            {
                Layout(out Vector2 p, out _);
                m_AnchoredPosition += new Vector2(value.x - p.x, value.y - p.y);
                z = value.z;
            }
        }

        public override Vector3 localPosition
        {
            // The local position is the difference of world positions from the parent's pivot. In
            // Unity it is also measured from the parent's pivot, but in the parent's rotated and
            // scaled space, which this stub ignores.
            get => position - (parentT != null ? parentT.position : Vector3.zero);
            set => position = (parentT != null ? parentT.position : Vector3.zero) + value;
        }

        // Fills bottom-left, top-left, top-right, bottom-right, in screen pixels.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = ScreenRect();
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, z);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, z);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, z);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, z);
        }
    }
}
