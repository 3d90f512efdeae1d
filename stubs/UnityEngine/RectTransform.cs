// Plain stand-in for the Unity engine: RectTransform (holds anchors, pivot, size; rect computed from them).
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        public delegate void ReapplyDrivenProperties(RectTransform driven);
        public static event ReapplyDrivenProperties reapplyDrivenProperties;

        private Vector2 anchorMinV = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMaxV = new Vector2(0.5f, 0.5f);
        private Vector2 pivotV = new Vector2(0.5f, 0.5f);
        private Vector2 sizeDeltaV = new Vector2(100f, 100f);

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            CopyRect(other);
        }

        internal override void CopyPlacement(Transform other)
        {
            base.CopyPlacement(other);
            CopyRect(other);
        }

        private void CopyRect(Transform other)
        {
            RectTransform r = other as RectTransform;
            if (r == null) return;
            anchorMinV = r.anchorMinV;
            anchorMaxV = r.anchorMaxV;
            pivotV = r.pivotV;
            sizeDeltaV = r.sizeDeltaV;
        }

        public Vector2 anchorMin { get { return anchorMinV; } set { anchorMinV = value; } }
        public Vector2 anchorMax { get { return anchorMaxV; } set { anchorMaxV = value; } }
        public Vector2 pivot { get { return pivotV; } set { pivotV = value; } }
        public Vector2 sizeDelta { get { return sizeDeltaV; } set { sizeDeltaV = value; } }

        /// <summary>
        /// Unlike Unity, this stub treats anchoredPosition as the x and y of localPosition whatever
        /// the anchors and pivots are. Unity measures it from the anchor reference point, so the
        /// two agree only in some anchor and pivot layouts.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { Vector3 p = localPosition; localPosition = new Vector3(value.x, value.y, p.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        private Vector2 ParentSize()
        {
            RectTransform p = parentTransform as RectTransform;
            return p == null ? Vector2.zero : p.rect.size;
        }

        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize();
                Vector2 size = new Vector2(ps.x * (anchorMaxV.x - anchorMinV.x) + sizeDeltaV.x,
                    ps.y * (anchorMaxV.y - anchorMinV.y) + sizeDeltaV.y);
                return new Rect(-pivotV.x * size.x, -pivotV.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDeltaV, pivotV); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDeltaV -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivotV);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDeltaV, Vector2.one - pivotV); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDeltaV += offset;
                anchoredPosition += Vector2.Scale(offset, pivotV);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 ps = ParentSize();
            int i = (int)axis;
            Vector2 sd = sizeDeltaV;
            float parentPart = i == 0 ? ps.x * (anchorMaxV.x - anchorMinV.x) : ps.y * (anchorMaxV.y - anchorMinV.y);
            if (i == 0) sd.x = size - parentPart; else sd.y = size - parentPart;
            sizeDeltaV = sd;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float a = end ? 1f : 0f;
            Vector2 min = anchorMinV, max = anchorMaxV, sd = sizeDeltaV, ap = anchoredPosition;
            if (axis == 0) { min.x = a; max.x = a; sd.x = size; ap.x = end ? -inset - size * (1f - pivotV.x) : inset + size * pivotV.x; }
            else { min.y = a; max.y = a; sd.y = size; ap.y = end ? -inset - size * (1f - pivotV.y) : inset + size * pivotV.y; }
            anchorMinV = min; anchorMaxV = max; sizeDeltaV = sd; anchoredPosition = ap;
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            // A null or short array returns silently here, unlike Unity, which logs an error for
            // it.
            if (fourCornersArray == null || fourCornersArray.Length < 4) return;
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4) return;
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        public void ForceUpdateRectTransforms() { if (reapplyDrivenProperties != null) reapplyDrivenProperties(this); }
    }
}
