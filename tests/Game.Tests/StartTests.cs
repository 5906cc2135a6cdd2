using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>Starts the game as the host does: the boot scene, then the frames until the menu; with
    /// the menu's tutorials finished unless asked for.</summary>
    internal static string Boot(bool tutorials = false)
    {
        if (!tutorials)
        {
            FinishMenuTutorials();
        }
        SceneList.Register();
        SceneManager.LoadScene(Host.Scenes.BootScene.Name);
        Player.Run(2f);
        return Host.Screen.Print();
    }

    internal static string Do(string command)
    {
        Program.Execute(command);
        Player.Run(0.5f);
        return Host.Screen.Print();
    }

    [Fact]
    public void BootArrivesInTheMenuOnTheGamesTabFilledFromTheBalance()
    {
        string screen = Boot();

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("500", screen);   // start gold
        Assert.Contains("Quadris", screen);
        Assert.Contains("Level 2 required", screen);
        Assert.Contains("Coming soon", screen);

        screen = Do("press TabsController.OpenTasksTab");
        Assert.Contains("Clear 5 rows", screen);
        Assert.Contains("Wooden", screen);

        screen = Do("press TabsController.OpenProfileTab");
        Assert.DoesNotContain("Clear 5 rows", screen);
    }

    [Fact]
    public void ASwipeChangesTheTab()
    {
        Boot();
        Do("drag 2 0 -2 0");
        Assert.Contains("Clear 5 rows", Host.Screen.Print());
    }

    [Fact]
    public void ASecondStartKeepsWhatTheFirstSaved()
    {
        Boot();
        User.Instance.ChangeGold(123);
        Player.Reset();

        Boot();
        Assert.Equal(623, User.Gold);
        Assert.NotEqual("623", Data.GetString(User.GoldKey)); // kept B64X-encoded
    }

    [Fact]
    public void PressCallsOnlyWhatASceneButtonIsWiredToCall()
    {
        Boot();
        Do("press User.ChangeGems 1000");
        Do("press TabsController.OpenShopTab Gold");   // the footer's button gives "Gems"
        Assert.Equal(30, User.Gems);
        Assert.DoesNotContain("$0.01", Host.Screen.Print());

        Assert.Contains("DlgLvlUp", Do("press MainMenuHeader.AddLevel"));   // the hidden debug button
    }

    [Fact]
    public void AClickReachesOnlyWhatTheScreenShowsAndNothingCovers()
    {
        Boot(tutorials: true);
        Do("click Quadris/Play");   // under the tutorial's full-screen mask
        Do("click Message");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("Wooden", Do("click Message"));

        Assert.DoesNotContain("DlgPreviewGames", Do("click MoreGames"));   // on the Games tab, scrolled away
        Do("click DlgExitApp/Exit");   // a closed dialog
        Do("click Settings");
        Assert.Contains("Wooden", Do("click ProfileTab"));   // under the dialog's shadow
        Assert.DoesNotContain("[Application.Quit]", m_log.ToString());

        Do("click Close");
        Do("press MainMenuHeader.AddLevel");
        Do("drag 0 0 0 0");   // the level's reward: a task box, with input off
        Assert.Contains("Wooden", Do("click ProfileTab"));
    }
}
