/*
 * Quits the application when the exit button is pressed.
 */
using UnityEngine;

public class DlgExitApp : DlgAbstract
{
    public void OnExitAppBtnDown()
    {
        Application.Quit();
    }
}
