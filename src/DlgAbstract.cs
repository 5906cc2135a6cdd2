/*
 * Base of every dialog. The open dialogs form one stack shared by all scenes: OpenDlg shows the
 * dialog, puts it on top, sets IsAnyDlgOpen and raises DlgHasBeenOpenedEvent on every open.
 * CloseDlg takes it off the stack; while other dialogs stay open the shared shadow goes back
 * behind them, and when the last one closes the shadow goes off, IsAnyDlgOpen is cleared and
 * AllDlgsClosedEvent is raised. It then sets the animator's "Close" trigger and hides the dialog
 * at once, which is where its closing animation would end. CloseLastDlg closes the top dialog and
 * CloseAllScreens closes every open one, top first.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public abstract class DlgAbstract : MonoBehaviour
{
    #region Static

    /// <summary>
    /// Open dialogs in the order they were opened; the last one is on top.
    /// </summary>
    protected static List<DlgAbstract> m_activeScreens = new List<DlgAbstract>();

    public static bool IsAnyDlgOpen { get; set; }

    public static void CloseLastDlg()
    {
        if (m_activeScreens.Count > 0)
        {
            m_activeScreens[m_activeScreens.Count - 1].CloseDlg();
        }
    }

    public static void CloseAllScreens()
    {
        // A copy is walked, because every CloseDlg changes the stack.
        var screens = m_activeScreens.ToArray();
        for (int i = screens.Length - 1; i >= 0; i--)
        {
            screens[i].CloseDlg();
        }
    }

    #endregion

    private Animator m_animator;

    public bool IsOpened
    {
        get { return m_activeScreens.Contains(this); }
    }

    protected Animator Animator
    {
        get
        {
            if (m_animator == null)
            {
                m_animator = GetComponent<Animator>();
            }

            return m_animator;
        }
    }

    public virtual void OpenDlg()
    {
        gameObject.SetActive(true);

        if (!m_activeScreens.Contains(this))
        {
            m_activeScreens.Add(this);
        }
        IsAnyDlgOpen = true;

        EventManager.DlgHasBeenOpenedEvent.SafeInvoke(this);
    }

    public virtual void CloseDlg()
    {
        m_activeScreens.Remove(this);

        if (m_activeScreens.Count > 0)
        {
            if (SplashScreen.instance != null)
            {
                SplashScreen.instance.ReverseParent();
                SplashScreen.instance.SetOvverideSorting(true);
            }
        }
        else
        {
            if (SplashScreen.instance != null)
            {
                SplashScreen.instance.ShadowOff();
            }
            IsAnyDlgOpen = false;
            EventManager.AllDlgsClosedEvent.SafeInvoke();
        }

        Animator.SetTrigger("Close");
        gameObject.SetActive(false);
    }
}
