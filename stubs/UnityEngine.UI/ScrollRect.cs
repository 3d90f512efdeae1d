// Plain stand-in for Unity UI's ScrollRect: keeps content/viewport and the normalized scroll position; setting the
// position raises onValueChanged. There is no layout, so the position is what was last set.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity UI's ScrollRect, the position is stored rather than worked out from the content
    /// bounds. Velocity is kept but never moves anything. A drag ignores which pointer button is
    /// used and is clamped to 0–1, with no elasticity or inertia. For example, a 50-unit upward
    /// drag over a 200-high viewport lowers the vertical position by 0.25.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private Vector2 m_Velocity;
        private bool m_Dragging;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set { SetNormalizedPosition(value); }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { SetNormalizedPosition(new Vector2(value, m_NormalizedPosition.y)); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { SetNormalizedPosition(new Vector2(m_NormalizedPosition.x, value)); }
        }

        public void StopMovement()
        {
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!isActiveAndEnabled) return;
            m_Dragging = true;
        }

        /// <summary>Dragging moves the position by the pointer delta measured against the viewport size.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !isActiveAndEnabled || eventData == null) return;
            var area = m_Viewport != null ? m_Viewport.rect : (m_Content != null ? m_Content.rect : new Rect(0, 0, 0, 0));
            var delta = eventData.delta;
            var p = m_NormalizedPosition;
            if (m_Horizontal && area.width > 0f) p.x -= delta.x / area.width;
            if (m_Vertical && area.height > 0f) p.y -= delta.y / area.height;
            SetNormalizedPosition(new Vector2(Math.Min(1f, Math.Max(0f, p.x)), Math.Min(1f, Math.Max(0f, p.y))));
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }

        protected virtual void SetNormalizedPosition(Vector2 value)
        {
            if (value == m_NormalizedPosition) return;
            m_NormalizedPosition = value;
            m_OnValueChanged.Invoke(value);
        }
    }
}
