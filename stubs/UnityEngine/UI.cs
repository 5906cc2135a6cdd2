// Stand-in of the Unity engine: UnityEngine.UI. Plain data holders that keep what is set;
// nothing is drawn.
#region __ USINGS __
using UnityEngine.Events;
using UnityEngine.EventSystems;
#endregion // USINGS

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public bool resizeTextForBestFit { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>The Animator on the same object, as in Unity.</summary>
        public Animator animator
        {
            get { return GetComponent<Animator>(); }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_minValue;
        private float m_maxValue = 1f;
        private float m_value;

        public float minValue
        {
            get { return m_minValue; }
            set { m_minValue = value; this.value = m_value; }
        }

        public float maxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; this.value = m_value; }
        }

        /// <summary>Kept between minValue and maxValue, as in Unity; a change is sent to onValueChanged.</summary>
        public float value
        {
            get { return m_value; }
            set
            {
                float clamped = value < m_minValue ? m_minValue : (value > m_maxValue ? m_maxValue : value);
                if (clamped == m_value)
                {
                    return;
                }
                m_value = clamped;
                onValueChanged.Invoke(m_value);
            }
        }

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string m_text = "";

        /// <summary>A change of the text is sent to onValueChanged, as in Unity.</summary>
        public string text
        {
            get { return m_text; }
            set
            {
                string text = value ?? "";
                if (text == m_text)
                {
                    return;
                }
                m_text = text;
                onValueChanged.Invoke(m_text);
            }
        }

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public Graphic placeholder { get; set; }
    }

    /// <summary>
    /// A vertical scroll view. The view is its own RectTransform's box (sizeDelta about its position;
    /// a plain Transform gives an empty view that takes no drags), the content's top at the view's top.
    /// normalizedPosition.y (1 the top, 0 the bottom) places the content over the height it has more
    /// than the view; a vertical drag that starts in the view scrolls it. Changes go to onValueChanged.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private Vector2 m_normalizedPosition;
        private float m_dragY = float.NaN;

        public RectTransform content { get; set; }

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get { return m_normalizedPosition; }
            set
            {
                m_normalizedPosition = value;
                if (content != null)
                {
                    float over = System.Math.Max(0f, content.sizeDelta.y - ViewSize.y);
                    content.localPosition = new Vector3(content.localPosition.x, ViewSize.y / 2f + (1f - value.y) * over, content.localPosition.z);
                }
                onValueChanged.Invoke(value);
            }
        }

        private Vector2 ViewSize
        {
            get { return transform is RectTransform rect ? rect.sizeDelta : Vector2.zero; }
        }

        private void Update()
        {
            if (!Input.GetMouseButton(0) || Camera.main == null || (EventSystem.current != null && !EventSystem.current.enabled))
            {
                m_dragY = float.NaN;
                return;
            }
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetMouseButtonDown(0))
            {
                bool inView = System.Math.Abs(point.x - transform.position.x) <= ViewSize.x / 2f
                    && System.Math.Abs(point.y - transform.position.y) <= ViewSize.y / 2f;
                m_dragY = inView ? point.y : float.NaN;
            }
            float over = content == null ? 0f : content.sizeDelta.y - ViewSize.y;
            if (float.IsNaN(m_dragY) || over <= 0f || point.y == m_dragY)
            {
                return;
            }
            float y = Mathf.Clamp01(m_normalizedPosition.y - (point.y - m_dragY) / over);
            m_dragY = point.y;
            normalizedPosition = new Vector2(m_normalizedPosition.x, y);
        }
    }
}
