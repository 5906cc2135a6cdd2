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
}
