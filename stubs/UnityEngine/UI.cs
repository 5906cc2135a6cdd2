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

        /// <summary>Kept between minValue and maxValue, as in Unity.</summary>
        public float value
        {
            get { return m_value; }
            set { m_value = value < m_minValue ? m_minValue : (value > m_maxValue ? m_maxValue : value); }
        }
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

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public Vector2 normalizedPosition { get; set; }
    }
}
