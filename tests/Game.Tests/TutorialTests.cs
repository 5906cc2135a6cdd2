// The tutorials, played through the host's commands: the menu's scenarios, each
// started when its condition holds, moved on by a tap on its message or by the button it points at,
// and saved once finished; the task hint in a game; each game's guided placements.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static StartTests;
using Server = ServerTests.GameServer;

/// <summary>
/// Tests of the menu tutorials, the in-game task hint and each game's guided placements. The
/// helpers set saved flags and box timers before a boot or a return to the menu.
/// </summary>
public class TutorialTests : GameTest
{
    #region Helpers
    /// <summary>Every menu tutorial finished but this one, as a player who has gone that far has it.</summary>
    static void Leave(TutorialScenario scenario)
    {
        // Marks every menu tutorial as done, then clears only this scenario's flag, which is keyed
        // by the enum's name.
        FinishMenuTutorials();
        Data.SetBool(false, scenario.ToString());
    }

    /// <summary>Back to the menu (on the tab given), as from a game: the scenarios are checked again.</summary>
    static string Menu(int tab = 1)
    {
        // Loads the main menu on the given tab and prints it after a second. The loaded menu
        // checks the scenarios again.
        SceneLoader.LoadMainMenu(tab);
        Player.Run(1f);
        return Do("show");
    }

    /// <summary>No task left, and the first box's timer running (its state as the box saves it), so that
    /// no box is ready.</summary>
    static void NoTasksNorReadyBox(int endTime, string boxState)
    {
        // Copies the list first, because List.ForEach throws if RemoveTask changes the list while
        // it is being walked.
        User.Instance.ActiveTasks.ToList().ForEach(User.Instance.RemoveTask);
        Data.SetInt(endTime, "EndTimerWooden");
        // The box state is saved as a state class name such as "BoxUIState_Timer".
        Data.SetString(boxState, "WoodenboxState");
    }

    /// <summary>The names of the enabled buttons on the screen.</summary>
    static string[] Enabled()
    {
        // Collects the enabled buttons under every root object, hidden ones included. Names can
        // repeat across boxes.
        return Player.RootObjects.SelectMany(root => root.GetComponentsInChildren<UnityEngine.UI.Button>())
            .Where(b => b.enabled).Select(b => b.name).ToArray();
    }

    /// <summary>Drags the current figure so that its blocks land on the cells (a dragged figure rides a
    /// unit above the finger).</summary>
    static string Drop(params Vector2[] cells)
    {
        // Finds the figure's centre that puts every block on one of the given cells, then drags
        // the figure there.
        var figure = GameController.CurrentFigure;
        Vector2 offset = figure.GetComponent<BoxCollider2D>().offset;
        // Gives block positions relative to the collider's centre, which is the point that gets
        // dragged.
        var blocks = figure.transform.Cast<Transform>().Select(b => (Vector2)b.localPosition - offset).ToList();
        // Tries each cell as the place for the first block and keeps the first centre where every
        // block meets a cell. For example, with blocks at (-1,0), (0,0), (1,0) and cells (2,4),
        // (3,4), (4,4), the centre is (3,4). First throws if no centre fits.
        Vector2 centre = cells.Select(c => c - blocks[0])
            .First(at => blocks.All(b => cells.Any(c => Vector2.Distance(c, at + b) < 0.01f)));
        Vector2 from = figure.CenterOfFigure;
        // The drop point is set one unit below the centre because the dragged figure rides a unit
        // above the finger. Invariant culture keeps the decimal points as dots.
        return Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, centre.x, centre.y - 1f));
    }

    /// <summary>A tap on the board's cell where it lies on the screen.</summary>
    static void Tap(int x, int y)
    {
        Vector2 at = Grid.instance.m_grid[x, y].transform.position;
        // A drag that starts and ends on the same point acts as a tap.
        Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {0} {1}", at.x, at.y));
    }

    static bool IsFull(Vector2 cell)
    {
        // A cell holds a block when it carries the "Full" tag.
        return Grid.instance.m_grid[(int)cell.x, (int)cell.y].CompareTag("Full");
    }

    static Vector2 V(int x, int y)
    {
        return new Vector2(x, y);
    }
    #endregion

    #region Menu
    [Fact]
    public void TheFirstRunIntroShowsTheGamesThenTheTasks()
    {
        string screen = Boot(tutorials: true);
        Assert.Contains("Welcome!", screen);
        // Play is printed directly under Quadris.
        Assert.Contains("Quadris\n  [Play]", screen);
        Assert.DoesNotContain("[TasksTab]", screen);   // the footer waits

        screen = Do("click Message");
        Assert.Contains("Play tasks to earn gold", screen);
        Assert.Contains("Clear 5 rows", screen);
        Assert.DoesNotContain("Welcome!", screen);

        screen = Do("click Message");
        Assert.DoesNotContain("Play tasks to earn gold", screen);
        Assert.Contains("[TasksTab]", screen);
        // Finishing the intro saves the AddGame scenario as done.
        Assert.True(TutorialController.IsTutorialFinished(TutorialScenario.AddGame));
    }

    [Fact]
    public void KeepPlayingFollowsOnTheNextStartAndAFinishedScenarioIsNotShownAgain()
    {
        Boot(tutorials: true);
        Do("click Message");
        Do("click Message");
        // Reset keeps the saved data, so the next boot continues where this one stopped.
        Player.Reset();

        string screen = Boot(tutorials: true);
        Assert.DoesNotContain("Welcome!", screen);
        Assert.Contains("Keep playing", screen);
        Assert.Contains("Clear 5 rows", screen);
        screen = Do("click Message");
        Assert.DoesNotContain("Keep playing", screen);
        Assert.Contains("[ShopTab]", screen);

        // Back in the menu, neither finished scenario may show again.
        screen = Menu();
        Assert.DoesNotContain("Keep playing", screen);
        Assert.DoesNotContain("Welcome!", screen);
        Assert.Contains("[TasksTab]", screen);
    }

    [Fact]
    public void WithNoTasksLeftSpeedUpABox()
    {
        using (Server.Start())
        {
            Leave(TutorialScenario.SpeedUpTask);
            Boot(tutorials: true);
            for (int i = 0; i < 20 && !AppTimer.IsConnectedToServer; i++)
            {
                Player.Run(0.5f);
            }
            // No tasks are left and the Wooden timer runs 600 seconds, so no box is ready to open.
            NoTasksNorReadyBox(AppTimer.AppTime + 600, "BoxUIState_Timer");

            string screen = Menu(2);
            Assert.Contains("Speed up a box", screen);
            // The tutorial leaves only one speed-up button enabled.
            Assert.Equal(1, Enabled().Count(b => b == "speedUp_btn"));
            Assert.DoesNotContain("GoToTasksSection_btn", Enabled());

            screen = Do("click Box_Wooden/speedUp_btn");
            Assert.Contains("Open the Wooden box now?", screen);
            Assert.DoesNotContain("Speed up a box", screen);
            Assert.True(TutorialController.IsTutorialFinished(TutorialScenario.SpeedUpTask));
            // Once the tutorial is finished, all five box buttons are enabled again.
            Assert.Equal(5, Enabled().Count(b => b == "speedUp_btn"));
        }
    }

    [Fact]
    public void ADoneAchievementLeadsToItsAward()
    {
        Leave(TutorialScenario.GetAchievement);
        Boot(tutorials: true);
        // Marks the first Quadris achievement as reached.
        Balance.Instance.AchievementsDictionary["Quadris"][0].SetProgress(1000);   // as played

        string screen = Menu();
        Assert.Contains("Open the achievements", screen);
        Assert.Contains("[Achievements_btn]", screen);
        Assert.DoesNotContain("[Play]", screen);

        screen = Do("click Quadris/Achievements_btn");
        Assert.Contains("[GetAward_b]", screen);
        screen = Do("click GetAward_b");
        // The award adds 5 gems to the 30.
        Assert.Equal(35, User.Gems);
        Assert.True(TutorialController.IsTutorialFinished(TutorialScenario.GetAchievement));
        Do("click DlgAchievements/Close");
        // After the tutorial, Play is back under Quadris.
        Assert.Contains("Quadris\n  [Play]", Do("show"));
    }

    [Fact]
    public void AnAchievementsDialogWithoutAnAwardLeavesTheTutorialWaitingForTheAward()
    {
        Leave(TutorialScenario.GetAchievement);
        Boot(tutorials: true);
        Balance.Instance.AchievementsDictionary["Quadris"][0].SetProgress(1000);   // as played
        Menu();

        // Another game's achievements dialog, which has no award, must leave the scenario open.
        Do("click Pentas/Achievements_btn");
        Do("click DlgAchievements/Close");
        Do("click Quadris/Achievements_btn");
        Do("click GetAward_b");
        Assert.True(TutorialController.IsTutorialFinished(TutorialScenario.GetAchievement));
    }

    [Fact]
    public void WithNoTasksNorBoxToOpenBuyATaskPack()
    {
        Leave(TutorialScenario.BuyTasksPack);
        Boot(tutorials: true);
        // Lets the shop scenario start, since its condition needs a first task already done.
        Data.SetBool(true, "FirstTaskComplete");
        // The box is in the disconnected state, so no box is ready and the shop is the only way to
        // more tasks.
        NoTasksNorReadyBox(1000, "BoxUIState_Disconnect");

        string screen = Menu(2);
        Assert.Contains("Get more tasks in the shop", screen);
        Assert.Contains("[GoToTasksSection_btn]", screen);
        Assert.DoesNotContain("[speedUp_btn]", screen);

        Do("click GoToTasksSection_btn");
        Assert.Contains("Task packs give you new tasks", Do("wait 0.5"));   // once the shop has slid in
        screen = Do("click Message");
        Assert.Contains("Buy a task pack", screen);
        Assert.Contains("[WoodenPack]", screen);
        // While this step runs, the shop lists only the Wooden pack.
        Assert.DoesNotContain("[VideoPack]", screen);
        Assert.DoesNotContain("[GoldPack1]", screen);

        screen = Do("click WoodenPack");
        Assert.Contains("DlgBuyTaskPack", screen);
        Assert.DoesNotContain("Buy a task pack", screen);
        Assert.True(TutorialController.IsTutorialFinished(TutorialScenario.BuyTasksPack));
        // Once the step is over, the other items show again.
        Assert.Contains("[VideoPack]", screen);
    }

    [Fact]
    public void WithGoldEnoughBuyAFeature()
    {
        Leave(TutorialScenario.BuyFeature);
        Boot(tutorials: true);
        NoTasksNorReadyBox(1000, "BoxUIState_Disconnect");

        string screen = Menu();
        Assert.Contains("Open the features", screen);
        // Features is printed directly under Quadris, in place of Play.
        Assert.Contains("Quadris\n  [Features]", screen);
        Assert.DoesNotContain("[Play]", screen);

        screen = Do("click Quadris/Features");
        Assert.Contains("Buy the first feature", screen);
        Assert.Contains("[FeatureID_1]", screen);
        Assert.DoesNotContain("[FeatureID_2]", screen);

        Do("click FeatureID_1");
        Assert.True(TutorialController.IsTutorialFinished(TutorialScenario.BuyFeature));
        screen = Do("click buyButton");
        // The first feature costs 100 of the 500 gold.
        Assert.Equal(400, User.Gold);
        Assert.DoesNotContain("Buy the first feature", screen);
    }
    #endregion

    #region In a game
    [Fact]
    public void ATaskGameShowsTheTaskOnceThenGoesOn()
    {
        Leave(TutorialScenario.SeeTask);
        Boot(tutorials: true);
        // Marks the Quadris placement tutorial as done, so only the task hint runs in the game.
        Data.SetBool(true, TutorialScenario.QuadisTutorial.ToString());
        Do("click TasksTab");
        Do("click Task1/Play");

        string screen = Do("wait 1");
        Assert.Equal("Quadris", SceneManager.GetActiveScene().name);
        Assert.Contains("This is your task", screen);
        // The game is paused, so no Inputs object exists.
        Assert.Null(GameObject.Find("Inputs"));   // paused

        screen = Do("click Message");
        Assert.DoesNotContain("This is your task", screen);
        Assert.NotNull(GameObject.Find("Inputs"));
        Assert.True(TutorialController.IsTutorialFinished(TutorialScenario.SeeTask));

        // Loading the game again must not repeat the hint.
        SceneLoader.LoadScene((int)GameName.Quadris);
        Assert.DoesNotContain("This is your task", Do("wait 1"));
        Assert.NotNull(GameObject.Find("Inputs"));
    }

    [Fact]
    public void QuadrisTeachesThreePlacementsOnTheBlinkingCellsOnly()
    {
        Boot();
        Do("click Quadris/Play");
        var figure = GameController.CurrentFigure;

        // Placed off the blinking cells, the same figure stays current and the board cell stays
        // empty.
        Drop(V(3, 0), V(3, 1), V(3, 2), V(4, 2));   // the same figure, off the blinking cells
        Assert.Same(figure, GameController.CurrentFigure);
        Assert.False(IsFull(V(3, 0)));

        Drop(V(0, 2), V(0, 3), V(0, 4), V(1, 4));
        Drop(V(2, 4), V(3, 4), V(4, 4), V(5, 4));
        Assert.False(TutorialController.IsTutorialFinished(TutorialScenario.QuadisTutorial));
        // This third guided placement fills row 4 and finishes the tutorial.
        Drop(V(6, 4), V(7, 4), V(7, 3), V(7, 2));

        Assert.True(TutorialController.IsTutorialFinished(TutorialScenario.QuadisTutorial));
        Assert.False(IsFull(V(3, 4)));   // the row is cleared
        // After the tutorial, the tutorial's drag input is off.
        Assert.False(GameObject.Find("Inputs").GetComponent<DragFigure_Tutorial>().enabled);
        // Any free place the game reports for the next figure must take it and fill its cells.
        var place = GameController.CurrentFigure.GetAvaliablePlaceOnGrid().ToArray();
        Drop(place);
        Assert.True(place.All(IsFull));
    }

    [Fact]
    public void QuadrominoTeachesFourPlacementsThatClearARowAndAColumn()
    {
        Boot();
        // Loaded directly, as happens once the game is bought.
        SceneLoader.LoadScene((int)GameName.Quadromino);   // as bought at level 4
        Player.Run(1f);

        Drop(V(4, 0), V(4, 1), V(4, 2), V(5, 2));
        Drop(V(0, 3), V(1, 3), V(2, 3), V(3, 3));
        Drop(V(4, 7), V(4, 6), V(4, 5), V(4, 4));
        // Column 4 is filled from row 0 to row 7, and row 3 from column 0 to column 7. Both clear,
        // while (5,2) is in neither and stays full.
        Drop(V(4, 3), V(5, 3), V(6, 3), V(7, 3));

        Assert.True(TutorialController.IsTutorialFinished(TutorialScenario.QuadrominoTutorial));
        Assert.False(IsFull(V(0, 3)));
        Assert.False(IsFull(V(4, 0)));
        Assert.True(IsFull(V(5, 2)));
    }

    [Fact]
    public void TheHandGivenANewPathLeavesTheOldPathsMoveAtOnce()
    {
        Boot();
        SceneLoader.LoadScene((int)GameName.Pentas);   // its tutorial moves the hand through the first figure
        Player.Run(1f);
        var hand = HandTutorial.instance.transform;
        int moving = 0;
        // Up to 300 frames, stopping after two consecutive frames in which the hand moved. A still
        // frame resets the count.
        for (int i = 0; i < 300 && moving < 2; i++)   // until the hand moves along its path
        {
            Vector2 last = hand.position;
            Player.Frame();
            moving = (Vector2)hand.position != last ? moving + 1 : 0;
        }
        Assert.Equal(2, moving);

        var path = new System.Collections.Generic.List<Vector2> { V(7, 7), V(6, 7) };
        // A new two-point path is given while the hand is in the middle of the old one.
        HandTutorial.instance.MoveThroughPoints(path);
        for (int i = 0; i < 20; i++)
        {
            Player.Frame();
            // For 20 frames the hand must stay at the new path's first point and not drift along
            // the old path.
            Assert.Equal(path[0], (Vector2)hand.position);   // fading in at the new path's start
        }
    }

    /// <summary>The games played by taps on cells: each guided figure drawn on its blinking cells (cells
    /// given as x, y pairs, in order); a cell off them is not drawn.</summary>
    [Theory]
    [InlineData(GameName.Pentas, TutorialScenario.PentasTutorial, 5, 5,
        new[] { 0, 0, 0, 1, 0, 2, 0, 3, 1, 3, 2, 3, 3, 3, 4, 3, 5, 3, 6, 3, 7, 3, 7, 2, 7, 1, 7, 0, 6, 0 })]
    [InlineData(GameName.Hexus, TutorialScenario.HexusTutorial, 4, 5,
        new[] { 0, 1, 1, 2, 2, 2, 2, 1, 3, 2, 4, 1, 5, 2, 6, 1, 8, 0, 8, 1, 8, 2, 7, 2 })]
    [InlineData(GameName.Monix, TutorialScenario.MonixTutorial, 4, 5,
        new[] { 0, 1, 1, 1, 4, 3, 0, 2, 1, 2, 3, 3, 0, 3, 1, 3, 2, 3 })]
    public void DrawnGamesTeachTheirFiguresOnTheBlinkingCellsOnly(GameName game, TutorialScenario tutorial, int offX, int offY, int[] cells)
    {
        Boot();
        SceneLoader.LoadScene((int)game);   // as bought
        Player.Run(1f);

        // A tap off the guided cells must leave that cell empty.
        Tap(offX, offY);
        Assert.True(Grid.instance.m_grid[offX, offY].CompareTag("Empty"));
        // Cells come as x, y pairs, so the Pentas row holds 15 cells. The tutorial must stay
        // unfinished before each tap and be finished after the last one.
        for (int i = 0; i < cells.Length; i += 2)
        {
            Assert.False(TutorialController.IsTutorialFinished(tutorial));
            Tap(cells[i], cells[i + 1]);
        }
        Assert.True(TutorialController.IsTutorialFinished(tutorial));
    }
    #endregion
}
