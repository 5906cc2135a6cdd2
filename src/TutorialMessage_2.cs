/*
 * Holds a single lazily created canvas with a message popup, a hole mask and a full-screen mask.
 * Create instantiates the prefab from Resources once and points its canvas at the main camera. The
 * two masks are exclusive, since each setter turns the other off.
 */
using UnityEngine;

public class TutorialMessage_2 : MonoBehaviour
{
    private static TutorialMessage_2 s_instance;

    [SerializeField] private GameObject m_maskHole;
    [SerializeField] private GameObject m_maskFull;
    [SerializeField] private MessagePopup m_message;

    [SerializeField] Canvas m_canvas;

    public static TutorialMessage_2 Create()
    {
        if (s_instance == null)
        {
            GameObject prefab = Instantiate(Resources.Load("prefabs/TutorialMessage_Canvas")) as GameObject;
            s_instance = prefab.GetComponent<TutorialMessage_2>();
            s_instance.m_canvas.worldCamera = Camera.main;
        }

        return s_instance;
    }

    /// <summary>
    /// Once the object is destroyed, s_instance compares equal to null under Unity's rule for
    /// destroyed objects, so the next Create builds a new canvas.
    /// </summary>
    public static void Destroy()
    {
        if (s_instance != null)
        {
            Destroy(s_instance.gameObject);
        }
    }

    public void ShowMessage(string text, Vector2 pos)
    {
        m_message.SetText(text);
        m_message.SetPosition(pos);
        m_message.Show();
    }

    public void CloseMessage()
    {
        m_message.Close();
    }

    public void SetFullScreenMask(bool state)
    {
        m_maskHole.SetActive(false);
        m_maskFull.SetActive(state);
    }

    public void SetMask(bool state)
    {
        m_maskFull.SetActive(false);
        m_maskHole.SetActive(state);
    }

    /// <summary>
    /// Shows the hole before moving and resizing it, so the full mask is always turned off.
    /// </summary>
    public void SetMask(Vector2 pos, Vector2 size)
    {
        SetMask(true);

        m_maskHole.transform.position = pos;
        m_maskHole.GetComponent<RectTransform>().sizeDelta = size;
    }
}
