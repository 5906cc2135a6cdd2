/// <summary>
/// Pauses the game while the in-game exit dialog is open and unpauses it when it closes. From the
/// dialog the player can go back to the main menu or restart the scene.
/// </summary>
public class DlgExitGame : DlgAbstract
{
    public override void OpenDlg()
    {
        base.OpenDlg();
        GameController.instance.SetPause(true);
    }

    public override void CloseDlg()
    {
        base.CloseDlg();
        GameController.instance.SetPause(false);
    }

    public void ExitGame()
    {
        // Goes to menu screen 1 by default, or screen 2 when a task is active.
        int currentScreen = 1;

        if (SingletonGameObject<TaskObject>.Instance.MyTask != null)
        {
            currentScreen = 2;
        }

        CloseDlg();

        SceneLoader.LoadMainMenu(currentScreen);
    }

    public void RestartGame()
    {
        CloseDlg();

        SceneLoader.RestartScene();
    }
}
