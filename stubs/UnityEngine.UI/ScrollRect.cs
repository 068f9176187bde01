// Stands in for Unity uGUI's UnityEngine.UI.ScrollRect: moves its content by drags and by its velocity (slowing as the engine's inertia
// does), with the engine's default elastic movement (dragged past its bounds the content follows by a rubber band against the
// viewport's size and springs back once let go), gives the scroll position normalized (0 = left/bottom, 1 = right/top) from the
// content's offset in the viewport as the engine does (content that fits its viewport reads 1 only where it was dragged past the
// viewport's left or bottom edge, else 0), and raises onValueChanged when the content moved during a frame.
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
        const float Elasticity = 0.1f;

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_Velocity;
        private bool m_Dragging;
        // Let go past its bounds, the content springs back (the code's own positions stay where it puts them).
        private bool m_Springing;
        private Vector2 m_PrevPosition;
        private bool m_HasPrev;
        private Vector2 m_ContentStartPosition;
        private Vector2 m_PointerDelta;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        Vector2 ViewSize
        {
            get
            {
                var view = m_Viewport != null ? m_Viewport : transform as RectTransform;
                return view != null ? view.rect.size : Vector2.zero;
            }
        }

        // How far the content reaches past the viewport on each axis.
        Vector2 Hidden => m_Content == null ? Vector2.zero : m_Content.rect.size - ViewSize;

        // The content is pinned at the top left: scrolling right moves it left, scrolling down moves it up.
        public float horizontalNormalizedPosition
        {
            get => Hidden.x > 0f ? -m_Content.anchoredPosition.x / Hidden.x : m_Content != null && m_Content.anchoredPosition.x < 0f ? 1f : 0f;
            set => SetNormalizedPosition(value, 0);
        }

        public float verticalNormalizedPosition
        {
            get => Hidden.y > 0f ? 1f - m_Content.anchoredPosition.y / Hidden.y : m_Content != null && m_Content.anchoredPosition.y < 0f ? 1f : 0f;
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
            m_ContentStartPosition = m_Content != null ? m_Content.anchoredPosition : Vector2.zero;
            m_PointerDelta = Vector2.zero;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            if (m_Content == null) return;
            m_PointerDelta += eventData.delta;
            var position = m_Content.anchoredPosition;
            var view = ViewSize;
            for (int axis = 0; axis < 2; axis++)
            {
                if (axis == 0 ? !m_Horizontal : !m_Vertical) continue;
                var dragged = m_ContentStartPosition[axis] + m_PointerDelta[axis];
                var within = Clamp(dragged, axis);
                position[axis] = within + RubberDelta(dragged - within, view[axis]);
            }
            m_Content.anchoredPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
            m_Springing = m_Content != null;
        }

        // The content's offset on an axis kept within the viewport: the content is pinned at the top left.
        float Clamp(float value, int axis)
        {
            var hidden = Mathf.Max(Hidden[axis], 0f);
            return axis == 0 ? Mathf.Clamp(value, -hidden, 0f) : Mathf.Clamp(value, 0f, hidden);
        }

        // The engine's rubber band: how far content dragged past its bounds follows the drag.
        static float RubberDelta(float overStretching, float viewSize)
        {
            if (viewSize <= 0f || overStretching == 0f) return 0f;
            return (1f - 1f / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * (overStretching < 0f ? -1f : 1f);
        }

        // Let go past its bounds the content springs back; within them the drag's speed carries on after it ends. Then
        // onValueChanged if the content moved this frame.
        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            if (m_Dragging)
            {
                if (m_HasPrev) m_Velocity = Vector2.Lerp(m_Velocity, (m_Content.anchoredPosition - m_PrevPosition) / dt, dt * 10f);
            }
            else if (m_Springing || m_Velocity != Vector2.zero)
            {
                var position = m_Content.anchoredPosition;
                var springing = false;
                for (int axis = 0; axis < 2; axis++)
                {
                    var offset = Clamp(position[axis], axis) - position[axis];
                    float speed = m_Velocity[axis];
                    if (m_Springing && offset != 0f)
                    {
                        position[axis] = Mathf.Abs(offset) < 0.01f ? position[axis] + offset
                            : Mathf.SmoothDamp(position[axis], position[axis] + offset, ref speed, Elasticity, Mathf.Infinity, dt);
                        if (Mathf.Abs(speed) < 1f) speed = 0f;
                        springing = true;
                    }
                    else if (speed != 0f)
                    {
                        speed *= Mathf.Pow(DecelerationRate, dt);
                        if (Mathf.Abs(speed) < 1f) speed = 0f;
                        position[axis] = Clamp(position[axis] + speed * dt, axis);
                    }
                    m_Velocity[axis] = speed;
                }
                m_Springing = springing;
                if (position != m_Content.anchoredPosition) m_Content.anchoredPosition = position;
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
            m_Springing = false;
            base.OnDisable();
        }
    }
}
