/*
 * Shows and hides a text popup through Animator triggers, with a separate call that deactivates
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class MessagePopup : MonoBehaviour {

    [SerializeField]
    private Text m_message;

    public void Show()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().SetTrigger("Show");
    }

    /// <summary>
    /// Only fires the trigger; the object stays active until DisableAfterClosing is called.
    /// </summary>
    public void Close()
    {
        GetComponent<Animator>().SetTrigger("Close");
    }

    public void DisableAfterClosing()
    {
        gameObject.SetActive(false);
    }

    public void SetText(string text)
    {
        m_message.SetText(text);
    }

    public void SetPosition(Vector2 pos)
    {
        // Moves the text's parent transform, not this popup's own root.
        m_message.transform.parent.position = pos;
    }
}
