// Stands in for Unity uGUI's UnityEngine.UI.ScrollRect: moves its content by drags and by its velocity (slowing as the engine's inertia
// does), gives the scroll position normalized (0 = left/bottom, 1 = right/top) from the content's offset in the viewport, and raises
// onValueChanged when the content moved during a frame.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        const float DecelerationRate = 0.135f;

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_Velocity;
        private bool m_Dragging;
        private Vector2 m_PrevPosition;
        private bool m_HasPrev;
        // The position an axis keeps while the content doesn't overflow the viewport (nothing to scroll, so no offset holds it).
        private Vector2 m_HeldNormalized = new Vector2(0f, 1f);

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        // How far the content reaches past the viewport on each axis.
        Vector2 Hidden
        {
            get
            {
                if (m_Content == null) return Vector2.zero;
                var view = m_Viewport != null ? m_Viewport : transform as RectTransform;
                var v = view != null ? view.rect.size : Vector2.zero;
                var c = m_Content.rect.size;
                return new Vector2(c.x - v.x, c.y - v.y);
            }
        }

        // The content is pinned at the top left: scrolling right moves it left, scrolling down moves it up.
        public float horizontalNormalizedPosition
        {
            get => Hidden.x > 0f ? -m_Content.anchoredPosition.x / Hidden.x : m_HeldNormalized.x;
            set => SetNormalizedPosition(value, 0);
        }

        public float verticalNormalizedPosition
        {
            get => Hidden.y > 0f ? 1f - m_Content.anchoredPosition.y / Hidden.y : m_HeldNormalized.y;
            set => SetNormalizedPosition(value, 1);
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        void SetNormalizedPosition(float value, int axis)
        {
            m_HeldNormalized[axis] = value;
            if (m_Content == null) return;
            var hidden = Hidden[axis];
            var pos = m_Content.anchoredPosition;
            pos[axis] = hidden <= 0f ? 0f : axis == 0 ? -value * hidden : (1f - value) * hidden;
            m_Content.anchoredPosition = pos;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            m_Velocity = Vector2.zero;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            MoveContent(eventData.delta);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }

        // Moves the content on the scrolling axes, kept within the viewport.
        void MoveContent(Vector2 delta)
        {
            if (m_Content == null) return;
            var hidden = Hidden;
            var pos = m_Content.anchoredPosition;
            if (m_Horizontal) pos.x = Mathf.Clamp(pos.x + delta.x, -Mathf.Max(hidden.x, 0f), 0f);
            if (m_Vertical) pos.y = Mathf.Clamp(pos.y + delta.y, 0f, Mathf.Max(hidden.y, 0f));
            m_Content.anchoredPosition = pos;
        }

        // The drag's speed carries on after it ends, then onValueChanged if the content moved this frame.
        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            if (m_Dragging)
            {
                if (m_HasPrev) m_Velocity = Vector2.Lerp(m_Velocity, (m_Content.anchoredPosition - m_PrevPosition) / dt, dt * 10f);
            }
            else if (m_Velocity != Vector2.zero)
            {
                m_Velocity *= Mathf.Pow(DecelerationRate, dt);
                if (m_Velocity.magnitude < 1f) m_Velocity = Vector2.zero;
                MoveContent(m_Velocity * dt);
            }

            var now = m_Content.anchoredPosition;
            if (m_HasPrev && now != m_PrevPosition) m_OnValueChanged.Invoke(normalizedPosition);
            m_PrevPosition = now;
            m_HasPrev = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_HasPrev = false;
        }

        protected override void OnDisable()
        {
            m_Velocity = Vector2.zero;
            m_Dragging = false;
            base.OnDisable();
        }
    }
}
