/*
 * Abstract base for shop sections. Each derived section supplies InitSection, and the base only
 * provides a RectTransform that is fetched on first use and cached.
 */
using UnityEngine;

public abstract class ShopSection : MonoBehaviour
{
    // Private fields
    private RectTransform m_rect = null;

    /// <summary>
    /// Property, which returns Rect 
    /// <br>Property used for cashing</br>
    /// </summary>
    public RectTransform Rect
    {
        get
        {
            if(m_rect == null)
            {
                m_rect = GetComponent<RectTransform>();
            }

            return m_rect;
        }
    }

    /// <summary>
    /// Initialization method, which must be
    /// implemented in each class, which is derived from <see cref="ShopSection"/>
    /// </summary>
    public abstract void InitSection();
}
