using UnityEngine;
using Xunit;

public class DialogTests : GameTest
{
    [Fact]
    public void OpenAndCloseKeepTheStackAndRaiseTheEvents()
    {
        var exitApp = new GameObject("DlgExitApp").AddComponent<DlgExitApp>();
        var help = new GameObject("DlgExitApp2").AddComponent<DlgExitApp>();
        exitApp.gameObject.SetActive(false);
        DlgAbstract opened = null;
        int allClosed = 0;
        EventManager.DlgHasBeenOpenedEvent = d => opened = d;
        EventManager.AllDlgsClosedEvent = () => allClosed++;
        try
        {
            exitApp.OpenDlg();
            Assert.Same(exitApp, opened);
            Assert.True(exitApp.gameObject.activeSelf);
            help.OpenDlg();
            Assert.True(DlgAbstract.IsAnyDlgOpen);

            DlgAbstract.CloseLastDlg();
            Assert.False(help.IsOpened);
            Assert.True(exitApp.IsOpened);
            Assert.Equal(0, allClosed);

            DlgAbstract.CloseAllScreens();
            Assert.False(DlgAbstract.IsAnyDlgOpen);
            Assert.False(exitApp.gameObject.activeSelf);
            Assert.Equal(1, allClosed);
        }
        finally
        {
            EventManager.DlgHasBeenOpenedEvent = null;
            EventManager.AllDlgsClosedEvent = null;
        }
    }
}
