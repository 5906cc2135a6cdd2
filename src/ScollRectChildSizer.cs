/*
 * Scales the children of a scroll view's content by their distance from the current scroll point.
 * The child nearest that point gets the maximum scale, and the others shrink toward the minimum.
 * Each call to ChangeContentChildsScale recomputes every child's scale from scratch.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component that is required in Slider
/// <br>Utility, which is used to change size and color alpha of pool 's elements</br>
/// <br>Enables to make slider look animated</br>
/// </summary>
public class ScollRectChildSizer : MonoBehaviour
{
    // Component
    private ScrollRect m_scrollRect;

    // Serialized fields
    [SerializeField]
    private float m_minElementScale;

    [SerializeField]
    private float m_maxElementScale;

    [SerializeField]
    private float m_scaleDistance;

    [SerializeField]
    private float m_delta;

    // Private fields
    private Vector3 m_newChildScale = new Vector3();

    /// <summary>
    /// Property, which returns component 
    /// <br> Property used for cashing</br> 
    /// </summary>
    private ScrollRect MyScrollRect
    {
        get
        {
            if(m_scrollRect == null)
            {
                m_scrollRect = GetComponent<ScrollRect>();
            }

            return m_scrollRect;
        }
    }

    /// <summary>
    /// Method, which changes size of childs which are in content gameobject
    /// </summary>
    public void ChangeContentChildsScale()
    {
        // Maps the vertical normalized position (0 bottom, 1 top) onto the index range 0..count-1.
        // Example: with 5 children, y 0.5 gives 2.
        float height = MyScrollRect.normalizedPosition.y * (MyScrollRect.content.childCount - 1);

        for (int i = 0; i < MyScrollRect.content.childCount; i++)
        {
            // The index distance is divided by m_scaleDistance and clamped to 0..1, then blends
            // from max scale at the point to min scale beyond it. Example: height 2, i 3 and
            // distance 2 give 0.5, halfway between max and min.
            float dist = Mathf.Clamp01(Mathf.Abs(height - i) / m_scaleDistance);
            float desiredScale = Mathf.Lerp(m_maxElementScale, m_minElementScale, dist);

            m_newChildScale.x = desiredScale;
            m_newChildScale.y = desiredScale;
            m_newChildScale.z = desiredScale;

            // The index is reversed because normalized y 1 is the top while child 0 comes first in
            // the hierarchy, so i counts from the bottom.
            int childIndex = MyScrollRect.content.childCount - 1 - i;
            m_scrollRect.content.GetChild(childIndex).localScale = m_newChildScale;
        }
    }
}
