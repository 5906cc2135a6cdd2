/*
 * Adds SetText to Unity UI Text. The object overload passes ToString, so numbers can be shown
 * directly, and a null object throws. The class also holds a lazily loaded font from Resources,
 * named by the localized font_regular key and shared by all Text components.
 */
using UnityEngine;
using UnityEngine.UI;

public static class TextExtensions
{
    private static Font m_currFont;

    private static Font Font
    {
        get
        {
            // A failed load leaves the field null, so the load is tried again on the next access.
            if (m_currFont == null)
            {
                m_currFont = Resources.Load("Fonts/" + Localization.Get("font_regular")) as Font;
            }
            return m_currFont;
        }
    }

    public static void SetText(this Text textComponent, string text)
    {
        textComponent.text = text;
    }
    
    public static void SetText(this Text textComponent, object text)
    {
        textComponent.SetText(text.ToString());
    }
}
