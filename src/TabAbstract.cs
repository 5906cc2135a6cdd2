/*
 * Base of the four main-menu tabs. Initializer calls Init on each tab once the menu starts. A tab
 * that scrolls carries a ScrollRect and a VerticalAutoSlider on its own GameObject; MyAutoSlider
 * and ScrollContent find them on first use and keep them.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class TabAbstract : MonoBehaviour
{
    private VerticalAutoSlider m_autoSlider;
    private ScrollRect m_scrollRect;

    public VerticalAutoSlider MyAutoSlider
    {
        get
        {
            if (m_autoSlider == null)
            {
                m_autoSlider = GetComponent<VerticalAutoSlider>();
            }

            return m_autoSlider;
        }
    }

    /// <summary>
    /// The scroll view's content, the parent of the tab's list items.
    /// </summary>
    public RectTransform ScrollContent
    {
        get
        {
            if (m_scrollRect == null)
            {
                m_scrollRect = GetComponent<ScrollRect>();
            }

            return m_scrollRect.content;
        }
    }

    public abstract void Init();
}
