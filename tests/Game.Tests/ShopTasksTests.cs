// The shop, the tasks tab, the task box reveal and the assistant,
// played through the host's commands as a player does.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using static StartTests;
using Server = ServerTests.GameServer;

/// <summary>
/// Tests of the shop, the tasks tab, the box reveal and the assistant. They start from a fresh boot
/// with 500 gold, 30 gems and two active tasks.
/// </summary>
public class ShopTasksTests : GameTest
{
    /// <summary>
    /// The dictionary indexer throws for a key the balance lacks.
    /// </summary>
    static TaskPack Pack(string key) => Balance.Instance.TaskPackDictionary[key];

    /// <summary>Lets the box land and taps through its cards until the reveal gives the menu back.</summary>
    internal static string Reveal()
    {
        // Up to 20 rounds of one second plus a tap at the origin. The loop stops as soon as the
        // reveal scene reports it is closed.
        for (int i = 0; i < 20 && TasksBox_OpenScene.instance.IsOpen; i++)
        {
            Player.Run(1f);
            Do("drag 0 0 0 0");
        }
        Assert.False(TasksBox_OpenScene.instance.IsOpen);
        // Returns the printed screen once the menu is back, for the caller's checks.
        return Do("show");
    }

    /// <summary>
    /// Waits up to ten seconds of game time for the server connection, then asserts it.
    /// </summary>
    static void BootConnected()
    {
        Boot();
        for (int i = 0; i < 20 && !AppTimer.IsConnectedToServer; i++)
        {
            Player.Run(0.5f);
        }
        Assert.True(AppTimer.IsConnectedToServer);
    }

    #region Shop
    [Fact]
    public void BuyGoldWithGems()
    {
        Boot();
        Do("click ShopTab");
        Assert.Contains("Buy 100 gold?", Do("click GoldPack1"));

        Do("click DlgBuyGold/Buy");
        // GoldPack1 trades 5 gems for 100 gold: gold goes from 500 to 600 and gems from 30 to 25.
        Assert.Equal(600, User.Gold);
        Assert.Equal(25, User.Gems);
    }

    [Fact]
    public void BuyATaskPackWithGemsAddsAndListsItsTasks()
    {
        Boot();
        Do("click ShopTab");
        Do("click WoodenPack");
        Do("click DlgBuyTaskPack/buyButton");
        Reveal();

        // The Wooden pack costs 10 gems: 30 becomes 20.
        Assert.Equal(20, User.Gems);
        // The two starting tasks plus the three from the pack.
        Assert.Equal(2 + 3, User.Instance.ActiveTasks.Count);
        string screen = Do("click TasksTab");
        // Every active task's translated name must be on the tasks tab.
        Assert.All(User.Instance.ActiveTasks, task => Assert.Contains(task.GetNameTranslate(), screen));
    }

    [Fact]
    public void TooFewGemsOpenTheWayToTheShopAndSpendNothing()
    {
        Boot();
        Do("click ShopTab");
        Do("click GoldPack3");     // 40 gems
        // The 30 gems fall short of the 40, so the purchase is refused and the gold stays at 500.
        Assert.Contains("Not enough gems", Do("click DlgBuyGold/Buy"));
        Assert.Equal(500, User.Gold);

        string screen = Do("click goToShopBtn");
        // The shop button closes the dialog and shows the shop's own items.
        Assert.DoesNotContain("DlgGoToShop", screen);
        Assert.Contains("[GoldPack1]", screen);

        // Leaves 5 gems, below the Wooden pack's 10.
        User.Instance.ChangeGems(-25);
        Do("click WoodenPack");    // 10 gems
        Assert.Contains("Not enough gems", Do("click DlgBuyTaskPack/buyButton"));
        Assert.Equal(5, User.Gems);
        // No tasks are added, so the two starting ones remain.
        Assert.Equal(2, User.Instance.ActiveTasks.Count);
    }
    #endregion

    #region The box reveal
    [Fact]
    public void TheBoxLandsAndShowsOneCardATapThenGivesTheMenuBack()
    {
        Boot();
        Do("click ShopTab");
        Do("click WoodenPack");
        string screen = Do("click DlgBuyTaskPack/buyButton");
        // The counter reads shown cards out of the pack's three.
        Assert.Contains("0/3", screen);

        Assert.Contains("0/3", Do("drag 0 0 0 0"));   // no card yet: a tap does nothing
        // After two seconds the box has landed and shows the first card.
        Player.Run(2f);
        Assert.Contains("1/3", Do("show"));
        Assert.Contains("2/3", Do("drag 0 0 0 0"));
        Assert.Contains("3/3", Do("drag 0 0 0 0"));
        // A tap after the last card closes the reveal, and one more second lets it finish.
        Do("drag 0 0 0 0");
        Player.Run(1f);

        Assert.False(TasksBox_OpenScene.instance.IsOpen);
        // Input must be enabled again once the reveal gives the menu back.
        Assert.True(EventSystem.current.enabled);
        Assert.DoesNotContain("3/3", Do("show"));
    }
    #endregion

    #region Tasks tab
    [Fact]
    public void PlayingATaskLoadsItsGameInTaskMode()
    {
        Boot();
        Do("click TasksTab");
        var task = User.Instance.ActiveTasks[0];

        Do("click Task1/Play");
        Player.Run(1f);

        Assert.Same(task, TaskObject.Instance.MyTask);
        // The loaded scene's build index equals the task's gameID.
        Assert.Equal(task.gameID, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void RemovingATaskTakesItOffTheList()
    {
        Boot();
        Do("click TasksTab");
        var task = User.Instance.ActiveTasks[0];

        // The remove dialog names the task.
        Assert.Contains(task.GetNameTranslate(), Do("click Task1/Remove"));
        string screen = Do("click DlgRemoveTask/Remove");

        Assert.DoesNotContain(task, User.Instance.ActiveTasks);
        // One of the two starting tasks remains.
        Assert.Single(User.Instance.ActiveTasks);
        Assert.DoesNotContain("DlgRemoveTask", screen);
    }

    [Fact]
    public void ABoxNotBoughtLeadsToTheShop()
    {
        Boot();
        Assert.Contains("in the shop", Do("click TasksTab"));
        Assert.Contains("[SuperGold]", Do("click Box_SuperGold/speedUp_btn"));
    }

    [Fact]
    public void ABoxBoughtWhileItsTimerRunsCountsDown()
    {
        using (Server.Start())
        {
            BootConnected();
            // The SuperGold timer is set to end 600 seconds after the current app time.
            Data.SetInt(AppTimer.AppTime + 600, "EndTimerSuperGold");
            Do("click TasksTab");

            User.Instance.AddTimerTask("SuperGold");   // what a paid purchase does

            // Tabs[2] is the tasks tab. The SuperGold box is found there by its pack key.
            var box = TabsController.instance.Tabs[2].GetComponentsInChildren<BoxUI>().First(b => b.m_packKey == "SuperGold");
            Assert.IsType<BoxUIState_Timer>(box.m_currentState);
            // About 598 seconds remain after the wait, so the timer reads 09:5x.
            Assert.Contains("09:5", Do("wait 2"));
        }
    }

    [Fact]
    public void ABoxLockedByLevelSaysSoAndOpensOnTheLevelUp()
    {
        Boot();
        Do("click TasksTab");
        Assert.Contains("Level 3 required", Do("click Box_Silver/speedUp_btn"));
        int tasks = User.Instance.ActiveTasks.Count;
        // A second click on the locked box must add no tasks.
        Do("click Box_Silver/speedUp_btn");
        Assert.Equal(tasks, User.Instance.ActiveTasks.Count);

        // Two level-ups take the user from level 1 to level 3. Each level-up's reward box is
        // revealed before the next.
        for (int level = 2; level <= 3; level++)
        {
            Do("press MainMenuHeader.AddLevel");
            Do("drag 0 0 0 0");   // takes the level's reward
            Reveal();
        }

        var silver = TabsController.instance.Tabs[2].GetComponentsInChildren<BoxUI>().First(b => b.m_packKey == "Silver");
        Assert.IsType<BoxUIState_Get>(silver.m_currentState);
    }

    [Fact]
    public void AnOfflineBoxGivesItsTasksAndCountsOnceTheServerAnswers()
    {
        // The game is booted with no server, so the box opens offline.
        Boot();
        Do("click TasksTab");
        Do("click Box_Wooden/speedUp_btn");
        Assert.Contains("offline", Reveal());
        // Even offline the box gives its tasks: 2 starting plus 2 makes 4.
        Assert.Equal(4, User.Instance.ActiveTasks.Count);

        using (Server.Start())
        {
            // Up to 30 seconds of game time for the new server to be reached.
            for (int i = 0; i < 30 && !AppTimer.IsConnectedToServer; i++)
            {
                Player.Run(1f);
            }
            string screen = Do("wait 3");
            // The box's 30-minute cooldown only shows once the server answers, reading 29:5x.
            Assert.Contains("29:5", screen);
            Assert.DoesNotContain("offline", screen);
        }
    }

    [Fact]
    public void ScrollingTheTaskListShowsTheRightTaskInEachRow()
    {
        Boot();
        User.Instance.AddTasks(Pack("GiantPack").OpenPack());
        Reveal();
        User.Instance.AddTasks(Pack("Diamond").OpenPack());
        Reveal();
        Do("click TasksTab");
        var tasks = User.Instance.ActiveTasks;
        // The two starting tasks plus the tasks of the two packs make 14.
        Assert.Equal(14, tasks.Count);
        var content = TabsController.instance.Tabs[2].GetComponentInChildren<SliderPoolController>().MyScrollRect.content;
        // 14 rows of height 2 and 13 gaps of 1 give a content height of 41.
        Assert.Equal(14 * 2 + 13 * 1, content.sizeDelta.y);   // rows of 2, spacing 1

        // Down to the end of the list and back to its top, six units (two rows) a drag.
        var shown = new System.Collections.Generic.List<int>();
        // Nine checks: four drags up the screen scroll towards the end, then five drags back past
        // the top.
        for (int i = 0; i <= 8; i++)
        {
            var rows = TabsController.instance.Tabs[2].GetComponentsInChildren<TaskUI>();
            // A row reused from the pool must show the task at its own ItemIndex.
            Assert.All(rows, row => Assert.Same(tasks[row.ItemIndex], row.MyTask));
            shown.Add(rows.Min(row => row.ItemIndex));
            shown.Add(rows.Max(row => row.ItemIndex));
            Do(i < 4 ? "drag 0 -2 0 4" : "drag 0 2 0 -4");
        }
        Assert.Equal(new[] { 0, 7 }, shown.Take(2));
        Assert.Contains(13, shown);
        // The first view shows rows 0 to 7, row 13 is reached at some point, and the last view is
        // back at 0 to 7.
        Assert.Equal(new[] { 0, 7 }, shown.Skip(shown.Count - 2));
    }
    #endregion

    #region Timer boxes and the speed-up price
    [Fact]
    public void OpenAReadyBoxThenSpeedItUpWithGems()
    {
        using (Server.Start())
        {
            BootConnected();
            Do("click TasksTab");
            Do("click Box_Wooden/speedUp_btn");
            string screen = Reveal();

            Assert.Equal(4, User.Instance.ActiveTasks.Count);
            // The Wooden box's 1800-second cooldown, less the seconds the reveal took.
            Assert.InRange(Data.GetInt("EndTimerWooden") - AppTimer.AppTime, 1780, 1800);   // the reveal takes seconds
            Assert.Contains("29:5", screen);

            Assert.Contains("Open the Wooden box now?", Do("click Box_Wooden/speedUp_btn"));
            screen = Do("click DlgSpeedUpTimerTask/SpeedUp");
            // About 1800 seconds left costs 5 gems.
            Assert.Equal(30 - 5, User.Gems);
            Assert.True(Pack("Wooden").IsTimerEnded);
            // A box whose timer is ended shows Open again.
            Assert.Contains("Open", screen);
        }
    }

    [Theory]
    [InlineData("Wooden", 0, 0)]
    [InlineData("Wooden", 45, 1)]
    [InlineData("Wooden", 1800, 5)]        // an hour or less: 10 gems at 3600 s down to 2 at 60 s
    [InlineData("Wooden", 99999, 5)]       // never more than the cooldown is left
    [InlineData("Silver", 14400, 16)]      // a day or less: 60 at 86400 s down to 10 at 3600 s
    public void TheSpeedUpPriceFollowsTheTimeLeft(string pack, int left, int price)
    {
        // Offline the app time is 0, so the stored end time equals the seconds left.
        Boot();   // offline: the app time is 0
        // The timer is saved under "EndTimer" followed by the pack key.
        Data.SetInt(left, "EndTimer" + pack);
        Assert.Equal(price, Pack(pack).GetSpeedUpPrice());
    }
    #endregion

    #region Assistant
    [Fact]
    public void TheAssistantOpensABoxThatIsReady()
    {
        using (Server.Start())
        {
            BootConnected();
            // Level 2 makes the assistant available. Its reward is taken and revealed first.
            Do("press MainMenuHeader.AddLevel");
            Do("drag 0 0 0 0");   // takes the level's reward
            Reveal();

            string screen = Do("click Assistant");
            Assert.Contains("Wooden box", screen);
            Do("click Banner1/Use");
            screen = Reveal();

            Assert.Equal(2 + 3 + 2, User.Instance.ActiveTasks.Count);   // start, level-up pack, box
            // Using the banner opens the box, which starts its timer again.
            Assert.False(Pack("Wooden").IsTimerEnded);
            Assert.DoesNotContain("DlgAssistant", screen);
            Assert.Contains("[Assistant]", screen);
        }
    }

    [Fact]
    public void TheAssistantButtonFollowsTheLevelAndTheSettingAndItsDialogCloses()
    {
        Boot();
        // At level 1 there is no assistant button.
        Assert.DoesNotContain("[Assistant]", Do("show"));
        Do("press MainMenuHeader.AddLevel");
        Do("drag 0 0 0 0");   // takes the level's reward
        Reveal();

        string screen = Do("click Assistant");
        Assert.Contains("Rate it!", screen);
        Assert.Contains("Tell your friends", screen);
        screen = Do("click DlgAssistant/Close");
        Assert.DoesNotContain("DlgAssistant", screen);
        Assert.Contains("[Assistant]", screen);

        Do("click Settings");
        // Switching AssistantOn off in the settings removes the button.
        Assert.DoesNotContain("[Assistant]", Do("click AssistantOn"));
    }
    #endregion
}
