/*
 * Reports every click of the attached Button through EventManager.ButtonClickEvent, passing the
 * button itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Button))]
public class OnButtonClickTrigger : MonoBehaviour
{
    Button m_btn;

    void Start()
    {
        m_btn = GetComponent<Button>();
        m_btn.onClick.AddListener(delegate{ DelegateExtensions.SafeInvoke(EventManager.ButtonClickEvent, m_btn); });
    }
}
