// The game scenes of Quadris and Quadromino, played from the menu through host commands: placing
// figures, clearing lines, the score, the zones and feature buttons, the dialogs, tasks and the end
// of a game.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameSceneTests : GameTest
{
    #region Helpers
    /// <summary>In the menu, opens the given features of Quadris (by id), then plays it from the Games tab.</summary>
    static string PlayQuadris(params int[] features)
    {
        // Stores the tutorial as done and buys each given feature before the game opens, so the
        // scene starts with them; with no ids only the tutorial flag is set.
        Data.SetBool(true, TutorialScenario.QuadisTutorial.ToString());
        foreach (int id in features)
        {
            Balance.Instance.GetFeature((int)GameName.Quadris, id).BuyFeature();
        }
        // Calls the play button's press handler by name instead of clicking it, and hands back the
        // screen after it.
        return StartTests.Do("press GameUI_canPlayState.OnPlayBtnDown");
    }

    /// <summary>Plays the task as its Play button does.</summary>
    static void PlayTask(Task task)
    {
        // Sets the task as the current one, then loads its game scene by the task's game id; a
        // second of play lets the scene come up.
        SingletonGameObject<TaskObject>.Instance.InitTask(task, null);
        SceneLoader.LoadScene(task.gameID);
        Player.Run(1f);
    }

    /// <summary>A Quadris "clear rows" task of the user's: clear one row, with a timer when seconds > 0.</summary>
    static Task ClearOneRowTask(int seconds = 0)
    {
        // Starts from a clone of the first Quadris game task with generated values, then
        // overwrites the values the test needs.
        var task = Balance.Instance.GetTasksListFor("GameTask").First(t => t.gameID == (int)GameName.Quadris).Clone().GenerateValues();
        SetProperty(task, "TaskValue", 1);
        SetProperty(task, "timer", seconds);
        SetProperty(task, "IsTimer", seconds > 0);
        SetProperty(task, "IsTotal", false);
        // The task goes into the user's list, where completion and failure are checked.
        User.Instance.AddTasks(new List<Task> { task });
        return task;
    }

    static void SetProperty(object target, string name, object value)
    {
        // GetSetMethod(true) also returns a non-public setter; a name with no property, or a
        // property with no setter, makes the call chain throw.
        target.GetType().GetProperty(name).GetSetMethod(true).Invoke(target, new[] { value });
    }

    static GridCell Cell(int x, int y)
    {
        return Grid.instance.m_grid[x, y];
    }

    static void Fill(int x, int y)
    {
        Cell(x, y).SetState(GridCellState.Full);
    }

    /// <summary>The first place the current figure fits, block by block.</summary>
    static Vector2[] Place()
    {
        // Read before any filling, so the place lies on cells that are still empty.
        return GameController.CurrentFigure.GetAvaliablePlaceOnGrid().ToArray();
    }

    /// <summary>Fills the rest of the place's lowest row (and column, for Quadromino), so that the move clears it.</summary>
    static void FillAround(Vector2[] place, bool column = false)
    {
        // The place's lowest cell, the leftmost among equals; its row, and its column for
        // Quadromino, are the lines filled.
        var lowest = place.OrderBy(c => c.y).ThenBy(c => c.x).First();
        for (int i = 0; i < Grid.instance.m_columns; i++)
        {
            var inRow = new Vector2(i, lowest.y);
            var inColumn = new Vector2(lowest.x, i);
            // Skips the place's own cells, so the line is full only once the figure lands; e.g. a
            // place on (2,0),(3,0),(3,1),(4,1) with 8 columns fills
            // (0,0),(1,0),(4,0),(5,0),(6,0),(7,0).
            if (!place.Contains(inRow)) Fill(i, (int)lowest.y);
            if (column && !place.Contains(inColumn)) Fill((int)lowest.x, i);
        }
    }

    /// <summary>Drags the current figure so that its blocks land on the place: its centre goes where its
    /// blocks lie around it, and the finger one unit under that (a dragged figure rides above the finger).</summary>
    static string Drop(Vector2[] place)
    {
        var figure = GameController.CurrentFigure;
        Vector2 offset = figure.GetComponent<BoxCollider2D>().offset;
        // The first block's local position less the collider offset is its place relative to the
        // centre, so taking it from place[0] gives the centre's target; e.g. a block at (-0.5,
        // 0.5) with no offset over place (3,2) puts the centre at (3.5, 1.5).
        Vector2 centre = place[0] - ((Vector2)figure.transform.GetChild(0).localPosition - offset);
        Vector2 from = figure.CenterOfFigure;
        // Drags from the figure's current centre; invariant culture keeps the decimal point a dot
        // in the command text.
        return StartTests.Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, centre.x, centre.y - 1f));
    }

    static bool IsFull(Vector2 cell)
    {
        return Cell((int)cell.x, (int)cell.y).CompareTag("Full");
    }

    /// <summary>Fills the board but for the place and one lone cell a row that the place leaves open, so
    /// that the move fills no line and leaves no room for any four-block figure.</summary>
    static Vector2[] FillAllButPlace()
    {
        var grid = Grid.instance;
        var rel = GameController.CurrentFigure.Shapes[0].m_points;
        for (int y = 0; y < grid.m_rows; y++)
        {
            for (int x = 0; x < grid.m_columns; x++)
            {
                var place = rel.Select(p => p + new Vector2(x, y)).ToArray();
                // One hole per row at 3r mod columns; with 8 columns and 10 rows these are columns
                // 0, 3, 6, 1, 4, 7, 2, 5, 0, 3.
                var holes = Enumerable.Range(0, grid.m_rows).Select(r => new Vector2(r * 3 % grid.m_columns, r)).ToList();
                // Uses the first offset, row by row, at which shape 0 lies on the board and misses
                // every hole; if none does, the method returns null.
                if (place.All(Grid.InsideBorder) && !place.Any(holes.Contains))
                {
                    // Fills every remaining cell, leaving only the place and the holes empty.
                    foreach (var cell in Enumerable.Range(0, grid.m_columns * grid.m_rows)
                        .Select(i => new Vector2(i % grid.m_columns, i / grid.m_columns)).Except(place).Except(holes))
                    {
                        Fill((int)cell.x, (int)cell.y);
                    }
                    return place;
                }
            }
        }
        return null;
    }
    #endregion

    [Fact]
    public void QuadrisStartsFromTheMenuWithAnEmptyBoardTwoFiguresAndTheLockedZones()
    {
        StartTests.Boot();
        string screen = PlayQuadris();

        Assert.Equal("Quadris", SceneManager.GetActiveScene().name);
        // The printed board runs from row 9 down to row 0, all empty; every cell is checked empty
        // below.
        Assert.Contains("   9 ........\n", screen);
        Assert.Contains("   0 ........\n", screen);
        Assert.Contains("current figure Figure_", screen);
        Assert.Contains("next figure Figure_", screen);
        Assert.True(Grid.instance.m_grid.Cast<GridCell>().All(c => c.CompareTag("Empty")));
        Assert.Equal(0, SingletonGameObject<GameStatistics>.Instance.CurrScore);
        // In free play the hold zone starts locked and there is no task bar.
        Assert.True(GameObject.Find("HoldZone").transform.Find("Locked").gameObject.activeSelf);
        Assert.Null(GameObject.Find("TaskBar"));
    }

    [Fact]
    public void AFullRowClearsTheRowsAboveSlideDownAndTheMoveScoresAsCalculateScoreSays()
    {
        StartTests.Boot();
        PlayQuadris();
        var place = Place();
        FillAround(place);
        // A block above the row to be cleared, which must follow when the rows above slide.
        Fill(7, 6);

        string screen = Drop(place);

        int expected = GameController.instance.CalculateScore(1, 1);
        // Pins the one-row score at 15, so a change to the formula shows here too.
        Assert.Equal(5 + 10, expected);
        Assert.Equal(expected, SingletonGameObject<GameStatistics>.Instance.CurrScore);
        Assert.Contains("+" + expected, screen);
        Assert.True(IsFull(new Vector2(7, 5)));   // the row above came down one
        Assert.False(IsFull(new Vector2(7, 6)));
        // Leaving out the moved block, as many cells are full as the place has cells with y > 0.
        Assert.Equal(place.Count(c => c.y > 0), Grid.instance.m_grid.Cast<GridCell>().Count(c => c.CompareTag("Full")) - 1);
    }

    [Fact]
    public void AFigureThatDoesNotFitGoesBackToItsZone()
    {
        StartTests.Boot();
        PlayQuadris();
        var figure = GameController.CurrentFigure;
        Vector2 zone = figure.CenterOfFigure;
        var place = Place();
        // Filling the place's second cell beforehand makes the drop fail.
        Fill((int)place[1].x, (int)place[1].y);

        string screen = Drop(place);

        Assert.Equal(figure, GameController.CurrentFigure);
        Assert.False(IsFull(place[0]));
        // The figure is back within 0.1 of its zone's centre.
        Assert.True(Vector2.Distance(zone, figure.CenterOfFigure) < 0.1f);
        Assert.Contains("current figure " + figure.name, screen);
        Assert.Equal(0, SingletonGameObject<GameStatistics>.Instance.CurrScore);
    }

    [Fact]
    public void QuadrominoClearsAFullRowAndAFullColumnInPlace()
    {
        StartTests.Boot();
        Data.SetBool(true, TutorialScenario.QuadrominoTutorial.ToString());
        SceneLoader.LoadScene((int)GameName.Quadromino);
        Player.Run(1f);
        // Quadromino's board is eight rows high, unlike the ten of Quadris.
        Assert.Equal(8, Grid.instance.m_rows);
        var place = Place();
        // Fills both the lowest row and the lowest column of the place, so the drop completes two
        // lines at once.
        FillAround(place, true);
        Fill(7, 6);

        Drop(place);

        var lowest = place.OrderBy(c => c.y).ThenBy(c => c.x).First();
        for (int i = 0; i < 8; i++)
        {
            Assert.False(IsFull(new Vector2(i, lowest.y)));
            Assert.False(IsFull(new Vector2(lowest.x, i)));
        }
        Assert.True(IsFull(new Vector2(7, 6)));   // nothing slides
        // Two lines in one move score as CalculateScore(2, 1).
        Assert.Equal(GameController.instance.CalculateScore(2, 1), SingletonGameObject<GameStatistics>.Instance.CurrScore);
    }

    [Fact]
    public void ThePopUpShowsTheNewRecordOnceThenTheComboWhichAMoveWithoutLinesEnds()
    {
        StartTests.Boot();
        // A record of 10 lies below the first clear's 15, so the first move beats it.
        User.Instance.GetRecordByGameId((int)GameName.Quadris).RecordValue = 10;
        PlayQuadris(3);   // Combo: up to x2
        var place = Place();
        FillAround(place);
        // The first clear shows the new record.
        Assert.Contains("New record!", Drop(place));

        place = Place();
        FillAround(place);
        // The second clear in a row shows the combo instead.
        string screen = Drop(place);
        Assert.Contains("Combo x2", screen);
        // The total is the first move's 15 plus the second move scored with multiplier 2, which is
        // pinned at 25, giving 40.
        Assert.Equal(15 + GameController.instance.CalculateScore(1, 2), SingletonGameObject<GameStatistics>.Instance.CurrScore);
        Assert.Equal(5 + 10 * 2, GameController.instance.CalculateScore(1, 2));

        // A drop that clears nothing puts the combo counter back to 0.
        Drop(Place());
        Assert.Equal(0, GameController.instance.ComboCounter);
    }

    [Fact]
    public void TheHoldZoneTakesTheFigureAndASwipeOverTheHeaderSwapsThem()
    {
        StartTests.Boot();
        PlayQuadris(1, 2);   // next figure, hold zone
        var first = GameController.CurrentFigure;
        var second = GameController.NextFigure;

        // Hold moves the current figure into the hold zone, and the next one becomes current.
        string screen = StartTests.Do("click Hold");
        Assert.Equal(first, GameController.HoldFigure);
        Assert.Equal(second, GameController.CurrentFigure);
        Assert.Contains("hold figure " + first.name, screen);

        // The drag is the swipe over the header; it swaps the two figures back.
        StartTests.Do("drag 1.5 14 5.5 14");
        Assert.Equal(first, GameController.CurrentFigure);
        Assert.Equal(second, GameController.HoldFigure);
    }

    [Fact]
    public void ALockedZoneSaysTheLevelItNeedsOrToBuyItOnceTheLevelIsReached()
    {
        StartTests.Boot();
        PlayQuadris();
        // The hold zone is locked by level, while the next zone waits to be bought.
        Assert.Contains("Available from level 2", StartTests.Do("click HoldZone/Locked"));
        Assert.Contains("Buy this upgrade in the game's upgrades", StartTests.Do("click NextZone/Locked"));
    }

    [Fact]
    public void SkipGivesTheNextFigureWhileChargesLast()
    {
        StartTests.Boot();
        // Skip has one charge; the button's text counts the charges left.
        PlayQuadris(1, 6);   // next figure, skip (1 charge)
        var next = GameController.NextFigure;

        StartTests.Do("click Skip");
        Assert.Equal(next, GameController.CurrentFigure);
        Assert.Equal("0", GameObject.Find("Skip").GetComponentInChildren<UnityEngine.UI.Text>().text);

        // With no charge left, the click only shows a message and the figure stays.
        Assert.Contains("No uses left in this game", StartTests.Do("click Skip"));
        Assert.Equal(next, GameController.CurrentFigure);
    }

    [Fact]
    public void UndoAfterARowClearPutsTheBoardAndTheFiguresBackTheSingleBlockToo()
    {
        StartTests.Boot();
        PlayQuadris(1, 5);   // next figure, undo
        // Makes the single block the next figure and keeps the current one.
        FigureSpawner.instance.SetFigureLine("Figure_SingleBlock", GameController.CurrentFigure.name, "");
        Player.Run(0.5f);
        string current = GameController.CurrentFigure.name;
        var place = Place();
        FillAround(place);
        Drop(place);
        // A second of play runs what follows the clear before the undo.
        StartTests.Do("wait 1");

        StartTests.Do("click Undo");

        Assert.Equal(current, GameController.CurrentFigure.name);
        Assert.Equal("Figure_SingleBlock", GameController.NextFigure.name);
        // After the undo the board holds the filled row again without the figure: the column count
        // less the place's cells in its lowest row, e.g. 8 - 2 = 6.
        Assert.Equal(Grid.instance.m_columns - place.Count(c => c.y == place.Min(p => p.y)),
            Grid.instance.m_grid.Cast<GridCell>().Count(c => c.CompareTag("Full")));
    }

    [Fact]
    public void TheTaskBarsTextFollowsItsSlider()
    {
        StartTests.Boot();
        Data.SetBool(true, TutorialScenario.QuadisTutorial.ToString());
        var task = ClearOneRowTask();
        // Raises the goal to 2 rows after creating the task, so one clear puts it at 1 of 2.
        SetProperty(task, "TaskValue", 2);
        PlayTask(task);
        var place = Place();
        FillAround(place);

        // The drop's screen shows the slider and the text at 1 / 2.
        Assert.Contains("slider 1/2\n  Clear 2 rows\n    1 / 2\n", Drop(place));
    }

    [Fact]
    public void TheTaskInfoDialogPausesTheGameAndItsTimer()
    {
        StartTests.Boot();
        Data.SetBool(true, TutorialScenario.QuadisTutorial.ToString());
        PlayTask(ClearOneRowTask(30));
        Assert.Contains("Clear 1 row", Host.Screen.Print());

        string screen = StartTests.Do("click TaskInfo");
        // The time left is read once the dialog is open; after three seconds of play it has not
        // changed.
        int left = GameTimer.TimeLeft;
        Assert.Contains("Clear rows. Every cleared row counts.", screen);
        Assert.True(GameController.instance.IsPause);
        Player.Run(3f);
        Assert.Equal(left, GameTimer.TimeLeft);

        // Closing the dialog unpauses the game, and the timer then counts down.
        StartTests.Do("click DlgTaskInfomation/Close");
        Player.Run(3f);
        Assert.False(GameController.instance.IsPause);
        Assert.True(GameTimer.TimeLeft < left);
    }

    [Fact]
    public void EscapeOpensTheExitDialogWhichLeavesForTheGamesTabInFreePlayOrRestarts()
    {
        StartTests.Boot();
        PlayQuadris();
        // Escape opens the exit dialog and pauses the game.
        Assert.Contains("DlgExitGame", StartTests.Do("key escape"));
        Assert.True(GameController.instance.IsPause);

        StartTests.Do("click Restart");
        Assert.Equal("Quadris", SceneManager.GetActiveScene().name);
        Assert.False(GameController.instance.IsPause);

        StartTests.Do("key escape");
        StartTests.Do("click ExitGame");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Leaving from free play opens the menu on tab 1.
        Assert.Equal(1, Initializer.FirstOpenedTabIndex);
    }

    [Fact]
    public void ATimerTaskIsLostWhenTheTimeRunsOut()
    {
        StartTests.Boot();
        Data.SetBool(true, TutorialScenario.QuadisTutorial.ToString());
        var task = ClearOneRowTask(3);
        PlayTask(task);

        // Five seconds of play run past the three-second timer, so the task is lost.
        Player.Run(5f);
        string screen = Host.Screen.Print();

        Assert.Contains("Time is up", screen);
        // A lost task stays in the user's active list.
        Assert.Contains(task, User.Instance.ActiveTasks);
        StartTests.Do("click DlgTaskFailure/ExitToMenu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Leaving after a task opens the menu on tab 2 instead.
        Assert.Equal(2, Initializer.FirstOpenedTabIndex);
    }

    [Fact]
    public void ACompletedTaskPaysGoldAndExperienceIsRemovedAndLeadsBackToTheTasksTab()
    {
        StartTests.Boot();
        Data.SetBool(true, TutorialScenario.QuadisTutorial.ToString());
        var task = ClearOneRowTask();
        int gold = User.Gold, exp = User.Experience;
        PlayTask(task);
        var place = Place();
        FillAround(place);

        Drop(place);
        string screen = StartTests.Do("wait 2");

        Assert.Contains("DlgCompleteTask", screen);
        Assert.Contains("+" + task.AwardGold, screen);
        Assert.Equal(gold + task.AwardGold, User.Gold);
        // Experience grows by 2 * 1 for the move plus the task's award XP, while gold grows by the
        // task's award alone.
        Assert.Equal(exp + 2 * 1 + task.AwardXP, User.Experience);
        Assert.DoesNotContain(task, User.Instance.ActiveTasks);

        StartTests.Do("click DlgCompleteTask/Ok");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Initializer.FirstOpenedTabIndex);
    }

    [Fact]
    public void ATaskWithNoRoomLeftFailsAndStaysInTheList()
    {
        StartTests.Boot();
        Data.SetBool(true, TutorialScenario.QuadisTutorial.ToString());
        var task = ClearOneRowTask();
        PlayTask(task);

        // The drop fills the place and leaves no room for another figure, so the task fails
        // instead of the game being over.
        Drop(FillAllButPlace());
        string screen = StartTests.Do("wait 1");

        Assert.Contains("Task failed", screen);
        Assert.Contains(task, User.Instance.ActiveTasks);
        StartTests.Do("click DlgTaskFailure/ExitToMenu");
        Assert.Equal(2, Initializer.FirstOpenedTabIndex);
    }

    [Fact]
    public void GameOverInFreePlaySavesTheRecordAndTheBestScore()
    {
        StartTests.Boot();
        PlayQuadris();

        Drop(FillAllButPlace());
        string screen = StartTests.Do("wait 1");

        Assert.Contains("DlgGameOver", screen);
        // The one move's score, asserted as 5, becomes both the stored record and the best score.
        Assert.Equal(5, User.Instance.GetRecordByGameId((int)GameName.Quadris).RecordValue);
        Assert.Equal(5, SingletonGameObject<GameStatistics>.Instance.BestScore);
        Assert.Equal(1, SingletonGameObject<GameStatistics>.Instance.TotalGamesPlayedCount);
        StartTests.Do("click DlgGameOver/ExitToMenu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Initializer.FirstOpenedTabIndex);
    }

    [Fact]
    public void TheInterstitialShowsOnLeavingOnlyFromTheLevelThatAllowsIt()
    {
        StartTests.Boot();
        PlayQuadris();
        Drop(FillAllButPlace());
        StartTests.Do("wait 1");
        StartTests.Do("click DlgGameOver/ExitToMenu");
        // Leaving at the starting level shows no interstitial in the log.
        Assert.DoesNotContain("interstitial shown", m_log.ToString());   // level 1

        // Two level-ups reach the level that allows it; that level's tip must be closed before the
        // drop.
        User.Instance.LevelUp();
        User.Instance.LevelUp();
        StartTests.Do("wait 1");   // the menu takes taps once it has set up
        PlayQuadris();
        StartTests.Do("click Close");   // the level's tip
        Drop(FillAllButPlace());
        StartTests.Do("wait 1");
        StartTests.Do("click DlgGameOver/ExitToMenu");
        Assert.Contains("Google Mobile Ads: interstitial shown", m_log.ToString());
    }

    [Fact]
    public void ClearingTheTopRowEarnsItsAchievementShownOnTheBanner()
    {
        StartTests.Boot();
        PlayQuadris();
        // The achievement is found by its name key among the game controller's achievements.
        var achievement = GameController.instance.Achievements.First(a => a.nameKey == "ach_dropTopRows");
        var rel = GameController.CurrentFigure.Shapes[0].m_points;
        float top = rel.Max(p => p.y), left = rel.Min(p => p.x);
        // Shifts shape 0 so its leftmost point sits at x 0 and its top at row 9, e.g. points with
        // min x -1 and max y 1 are moved by (1, 8).
        var place = rel.Select(p => p + new Vector2(-left, 9 - top)).ToArray();
        // Fills the rest of row 9, so the drop clears the top row.
        for (int x = 0; x < 8; x++)
        {
            if (!place.Contains(new Vector2(x, 9))) Fill(x, 9);
        }

        string screen = Drop(place);

        Assert.Contains("Clear the top row once", screen);
        Assert.Contains("Achievement complete!", screen);
        // Progress reaches 1 after the single clear.
        Assert.Equal(1, achievement.GetProgress());
    }

    [Fact]
    public void TheTipShowsOnceAtTheSecondGameAndPausesItUntilClosed()
    {
        StartTests.Boot();
        // A stored count of 1 game makes this the second game, the one that shows the tip.
        Data.SetInt(1, "TotalGamesCount");
        string screen = PlayQuadris();

        Assert.Contains("Tip", screen);
        Assert.True(GameController.instance.IsPause);
        StartTests.Do("click Tip/Close");
        Assert.False(GameController.instance.IsPause);

        // A restart through the exit dialog does not show the tip again.
        StartTests.Do("key escape");
        Assert.DoesNotContain("Tip", StartTests.Do("click Restart"));
    }
}
