/*
 * Marks one reusable row of the pooled list. ItemIndex records which item the row currently shows,
 * and Rect caches its RectTransform on first access. SliderPoolController rewrites ItemIndex
 * whenever it moves the row to a new slot.
 */
using UnityEngine;

/// <summary>
/// Component that is required in <see cref="SliderPoolController"/> component
/// <br>Component, which is used to be pool elemnt</br>
/// </summary>
public class SliderElemet : MonoBehaviour
{
    // Cashed
    private RectTransform m_rect = null;
    
    // Serialized fields
    [SerializeField] private int m_itemIndex = 0;

    // Class properties
    public int ItemIndex
    {
        get
        {
            return m_itemIndex;
        }

        set
        {
            m_itemIndex = value;
        }
    }

    /// <summary>
    /// Property, which returns Rect 
    /// <br> Property used for cashing</br> 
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
}
