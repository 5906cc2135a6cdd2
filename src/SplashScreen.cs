/*
 * The shared shadow that darkens the screen behind open dialogs. One instance, reachable through
 * instance while it exists. ReverseParent puts the shadow back under the parent it had at start,
 * SetOvverideSorting switches whether its canvas sorts on its own order, and ShadowOff hides it
 * when no dialog is left open.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class SplashScreen : MonoBehaviour
{
    public static SplashScreen instance;

    private Transform m_defaultParent;
    private Canvas m_canvas;

    private void Awake()
    {
        instance = this;
        m_defaultParent = transform.parent;
        m_canvas = GetComponent<Canvas>();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ReverseParent()
    {
        transform.SetParent(m_defaultParent);
    }

    public void SetOvverideSorting(bool value)
    {
        m_canvas.overrideSorting = value;
    }

    public void ShadowOff()
    {
        gameObject.SetActive(false);
    }
}
