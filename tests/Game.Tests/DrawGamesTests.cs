// The drawing games Pentas, Pentamino and Hexus, played from the menu through host commands: a
// figure drawn cell by cell on empty cells (in any rotation; on the hex board in the shape of its
// start column's parity) is placed, full lines clear, and the game ends when no figure fits.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DrawGamesTests : GameTest
{
    #region Helpers
    /// <summary>
    /// Looks the cell up by its grid coordinates, truncating the float components; a coordinate off
    /// the board makes the array index throw.
    /// </summary>
    static GridCell Cell(Vector2 cell)
    {
        return Grid.instance.m_grid[(int)cell.x, (int)cell.y];
    }

    /// <summary>
    /// Cell states are read through tags; the tests use Empty, Drawed and Full.
    /// </summary>
    static bool Is(Vector2 cell, string tag)
    {
        return Cell(cell).CompareTag(tag);
    }

    /// <summary>
    /// Sets the state directly, with no drawing, so a board can be prepared before a move.
    /// </summary>
    static void Fill(Vector2 cell)
    {
        Cell(cell).SetState(GridCellState.Full);
    }

    static Vector2 At(int x, int y)
    {
        return new Vector2(x, y);
    }

    /// <summary>Taps the cells one by one where they lie on the screen; returns the last screen.</summary>
    static string Draw(params Vector2[] cells)
    {
        // Stays null when no cells are given.
        string screen = null;
        foreach (var cell in cells)
        {
            // Each cell is tapped as a drag that starts and ends at the cell's world position, so
            // every cell is its own stroke; invariant culture keeps the decimal point a dot in the
            // command text.
            Vector2 world = Cell(cell).transform.position;
            screen = StartTests.Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {0} {1}", world.x, world.y));
        }
        return screen;
    }

    /// <summary>The figure's points from the start cell (a hex figure: in the shape of the start column's parity).</summary>
    static Vector2[] Place(Figure figure, int shape, Vector2 start)
    {
        // A hex figure's shape is forced by the start column whatever shape was passed: start
        // column 3 picks shape 1, column 4 picks shape 0.
        if (figure is FigureHexus)
        {
            shape = (int)start.x % 2;
        }
        // Offsets each point of the chosen shape by the start cell, e.g. a point (1,2) from start
        // (3,4) lands on (4,6).
        return figure.Shapes[shape].m_points.Select(p => p + start).ToArray();
    }

    static void SetFigures(string next, string current, string hold = "")
    {
        // Sets the next, current and held figures by name; the half second of play runs the frames
        // after the change before the test goes on.
        FigureSpawner.instance.SetFigureLine(next, current, hold);
        Player.Run(0.5f);
    }

    /// <summary>The cells the board shows marked by the placement hint.</summary>
    static int Hinted(string screen)
    {
        // Counts the ? marks only from the board's header onward, so a ? earlier on the screen is
        // not counted; a screen without the header makes IndexOf return -1 and Substring throw.
        return screen.Substring(screen.IndexOf("board (")).Count(c => c == '?');
    }

    /// <summary>Plays the game from the menu, its tutorial done.</summary>
    static void Play(string game, TutorialScenario tutorial)
    {
        // Stores the tutorial as done under its enum name before the Play click.
        Data.SetBool(true, tutorial.ToString());
        StartTests.Do("click " + game + "/Play");
    }
    #endregion

    [Fact]
    public void PentasPlacesAFigureDrawnInAnyRotationAndClearsTheFullRow()
    {
        StartTests.Boot();
        Play("Pentas", TutorialScenario.PentasTutorial);
        var figure = GameController.CurrentFigure;
        var points = figure.Shapes.Last().m_points;
        // The start cancels the last shape's smallest x and y, so its lowest-left point lands on
        // 0: points with min x -1 and min y -2 get the start (1,2).
        var place = Place(figure, figure.Shapes.Length - 1, At(-(int)points.Min(p => p.x), -(int)points.Min(p => p.y)));
        // Fills the rest of row 0 around the place, so placing the figure completes the row.
        for (int x = 0; x < 8; x++)
        {
            if (!place.Contains(At(x, 0))) Fill(At(x, 0));
        }

        // The first four cells only mark the drawing; the fifth completes the figure and places
        // it.
        Draw(place.Take(4).ToArray());
        Assert.True(place.Take(4).All(c => Is(c, "Drawed")));
        string screen = Draw(place[4]);

        // The expected score comes from CalculateScore with the arguments of one cleared line, so
        // the test follows the formula instead of a fixed number.
        int expected = GameController.instance.CalculateScore(1, 1);
        Assert.Equal(expected, SingletonGameObject<GameStatistics>.Instance.CurrScore);
        Assert.Contains("+" + expected, screen);
        Assert.NotEqual(figure, GameController.CurrentFigure);
        // Once row 0 is cleared, as many cells are full as the place has cells with y > 0.
        Assert.Equal(place.Count(c => c.y > 0), Grid.instance.m_grid.Cast<GridCell>().Count(c => c.CompareTag("Full")));
    }

    [Fact]
    public void ADrawingThatFitsNoRotationStartsAgainFromItsLastCellAndATapOnAFilledCellClearsIt()
    {
        StartTests.Boot();
        Play("Pentas", TutorialScenario.PentasTutorial);
        SetFigures("FigurePentas_I", "FigurePentas_I");
        // A full cell away from the drawing; tapping it later clears the cell still being drawn.
        Fill(At(7, 7));

        // Three cells in a row then one bent up fit no rotation, so the drawing restarts from the
        // fourth: only (2,1) stays drawn.
        Draw(At(0, 0), At(1, 0), At(2, 0), At(2, 1));
        Assert.True(Is(At(2, 1), "Drawed"));
        Assert.True(new[] { At(0, 0), At(1, 0), At(2, 0) }.All(c => Is(c, "Empty")));

        Draw(At(7, 7));
        Assert.True(Is(At(2, 1), "Empty"));
        // Draws column 2 but for (2,1), which the last tap fills in to complete the five-cell
        // figure.
        Draw(At(2, 0), At(2, 2), At(2, 3), At(2, 4));
        Assert.True(Is(At(2, 4), "Drawed"));
        Draw(At(2, 1));
        Assert.True(Is(At(2, 1), "Full"));
    }

    /// <summary>Once a stroke has drawn the whole figure, it draws nothing more until the finger lifts.</summary>
    [Theory]
    [InlineData(GameName.Pentas, "FigurePentas_I", "drag 0 0 6 0")]
    [InlineData(GameName.Hexus, "FigureHexus_I_0", "drag 0 0 0 5")]
    public void AStrokeGoingOnPastTheDrawnFigureDrawsNoMore(GameName game, string figure, string stroke)
    {
        StartTests.Boot();
        Data.SetBool(true, game + "Tutorial");
        SceneLoader.LoadScene((int)game);   // as bought
        Player.Run(1f);
        SetFigures(figure, figure);
        // The figure's block count is the number of cells one placement fills.
        int blocks = GameController.CurrentFigure.transform.childCount;

        StartTests.Do(stroke);

        // One drag crosses more ground than the figure has blocks; full cells equal to the block
        // count and no Drawed cell left show that the extra part of the stroke drew nothing.
        Assert.Equal(blocks, Grid.instance.m_grid.Cast<GridCell>().Count(c => c.CompareTag("Full")));
        Assert.Equal(0, Grid.instance.m_grid.Cast<GridCell>().Count(c => c.CompareTag("Drawed")));
    }

    [Fact]
    public void AfterIdlingTheHintMarksWhereTheFigureFitsUntilATapAndNotOnceSwitchedOff()
    {
        StartTests.Boot();
        Play("Pentas", TutorialScenario.PentasTutorial);

        // Seven seconds without a tap bring up the hint, which marks five cells; a tap on (7,9)
        // takes it away.
        Assert.Equal(5, Hinted(StartTests.Do("wait 7")));
        Assert.Equal(0, Hinted(Draw(At(7, 9))));

        Settings.ShowHint = false;   // as the settings' toggle does
        // Restarting through the exit dialog begins a new game, which then idles as long with no
        // hint shown.
        StartTests.Do("key escape");
        StartTests.Do("click Restart");
        Assert.Equal(0, Hinted(StartTests.Do("wait 7")));
        // The restart leaves the game unpaused, though the exit dialog paused it.
        Assert.False(GameController.instance.IsPause);
    }

    [Fact]
    public void UndoGivesTheDrawnCellsBackEmptyAndTheFigureBack()
    {
        StartTests.Boot();
        Balance.Instance.GetFeature((int)GameName.Pentas, 1).BuyFeature();
        Balance.Instance.GetFeature((int)GameName.Pentas, 5).BuyFeature();   // undo
        Play("Pentas", TutorialScenario.PentasTutorial);
        string figure = GameController.CurrentFigure.name;
        // Shape 0 from (3,4) lies on the empty board, so drawing it places the figure at once.
        var place = Place(GameController.CurrentFigure, 0, At(3, 4));
        Draw(place);
        Assert.True(place.All(c => Is(c, "Full")));

        // Undo must empty exactly these cells and bring the figure back, compared by name rather
        // than as the same object.
        StartTests.Do("click Undo");

        Assert.True(place.All(c => Is(c, "Empty")));
        Assert.Equal(figure, GameController.CurrentFigure.name);
    }

    [Fact]
    public void NoFeatureTreeSellsTheGoldFigureWhichNothingSpawns()
    {
        StartTests.Boot();
        Assert.All(new[] { "Pentas", "Pentamino" }, game => Assert.DoesNotContain("GoldFigure", Balance.Instance.GetFeaturesDictionaryFor(game).Keys));
    }

    [Fact]
    public void PentaminoNeedsLevelThreeAndItsPriceThenItsTutorialClearsARowAndAColumnAtOnce()
    {
        StartTests.Boot();
        // At the start the menu card shows the level requirement; two level-ups and 500 gold then
        // meet the level and the price.
        Assert.Contains("Pentamino\n  Five blocks and gold\n  [LvlReq]\n    Level 3 required", StartTests.Do("show"));
        User.Instance.LevelUp();
        User.Instance.LevelUp();
        User.Instance.ChangeGold(500);
        // Reloads the main menu on tab 1, so the card is shown after the changes.
        SceneLoader.LoadMainMenu(1);
        Player.Run(1f);
        StartTests.Do("click Pentamino/Buy");
        StartTests.Do("click DlgBuyGame/Buy");
        ShopTasksTests.Reveal();
        StartTests.Do("click Pentamino/Play");
        Assert.Equal("Pentamino", SceneManager.GetActiveScene().name);

        // The tutorial's four moves: the first three leave row 3 and column 3 one cell short each,
        // and the fourth, down column 3 from row 7 to row 3, completes both.
        Draw(At(4, 3), At(5, 3), At(6, 3), At(7, 3), At(5, 2));
        Draw(At(0, 3), At(1, 3), At(2, 3), At(2, 4), At(2, 5));
        Draw(At(1, 2), At(2, 2), At(3, 2), At(3, 1), At(3, 0));
        string screen = Draw(At(3, 7), At(3, 6), At(3, 5), At(3, 4), At(3, 3));

        // Every one of the eight cells of both lines is empty after the clear.
        for (int i = 0; i < 8; i++)
        {
            Assert.False(Is(At(i, 3), "Full"));
            Assert.False(Is(At(3, i), "Full"));
        }
        Assert.True(Is(At(2, 5), "Full"));   // nothing slides
        // Two lines in one move score as CalculateScore(2, 1).
        Assert.Contains("+" + GameController.instance.CalculateScore(2, 1), screen);
        // Finishing the moves marks the tutorial done under its name.
        Assert.True(Data.GetBool(TutorialScenario.PentaminoTutorial.ToString()));
    }

    [Fact]
    public void HexusBoughtAndPlayedClearsAFullLineAndTheColumnsAboveDrop()
    {
        StartTests.Boot();
        StartTests.Do("click Hexus/Buy");
        StartTests.Do("click DlgBuyGame/Buy");
        ShopTasksTests.Reveal();
        Play("Hexus", TutorialScenario.HexusTutorial);
        Assert.Contains(" 0.5  . . . .", Host.Screen.Print());   // the odd columns half a row lower
        SetFigures("FigureHexus_I_0", "FigureHexus_P_0");   // from an even column: (0,0) (0,1) (0,2) (1,2)
        // Shape 0 from the even column 4 covers (4,1) (4,2) (4,3) (5,3), following the shape noted
        // above.
        var place = Place(GameController.CurrentFigure, 0, At(4, 1));
        // Fills row 1 but for column 4, so the figure's (4,1) completes it; (1,4) is an extra
        // block above the line.
        for (int x = 0; x < 9; x++)
        {
            if (x != 4) Fill(At(x, 1));
        }
        Fill(At(1, 4));

        Draw(place);

        // No cell of row 1 stays full except column 4, where the figure's column dropped in.
        Assert.Equal(0, Enumerable.Range(0, 9).Count(x => Is(At(x, 1), "Full") && x != 4));
        Assert.True(Is(At(4, 1), "Full") && Is(At(4, 2), "Full") && !Is(At(4, 3), "Full"));   // (4,2) (4,3) came down
        Assert.True(Is(At(5, 2), "Full") && !Is(At(5, 3), "Full"));   // and the odd column's (5,3)
        // The extra block at (1,4) dropped one row to (1,3) as well.
        Assert.True(Is(At(1, 3), "Full") && !Is(At(1, 4), "Full"));
    }

    [Fact]
    public void AHexDrawingTakesTheShapeOfItsStartColumnsParity()
    {
        StartTests.Boot();
        StartTests.Do("click Hexus/Buy");
        StartTests.Do("click DlgBuyGame/Buy");
        ShopTasksTests.Reveal();
        Play("Hexus", TutorialScenario.HexusTutorial);
        SetFigures("FigureHexus_P_60", "FigureHexus_P_60");
        var figure = GameController.CurrentFigure;
        // Shape 0 placed from the odd column 1, while an odd start takes shape 1.
        var evenShapeAtOdd = figure.Shapes[0].m_points.Select(p => p + At(1, 0)).ToArray();

        // The wrong-parity drawing fails: the figure stays current and fewer than four cells
        // remain drawn.
        Draw(evenShapeAtOdd);
        Assert.Equal(figure, GameController.CurrentFigure);
        Assert.True(Grid.instance.m_grid.Cast<GridCell>().Count(c => c.CompareTag("Drawed")) < 4);

        // From the odd column 3, Place picks shape 1, the shape this parity takes.
        var oddShape = Place(figure, 0, At(3, 4));
        Draw(oddShape);
        Assert.NotEqual(figure, GameController.CurrentFigure);
        Assert.True(oddShape.All(c => Is(c, "Full")));
        // The sorted rows are 4, 4, 4, 5: three cells on row 4 and one on row 5.
        Assert.Equal(oddShape.Select(c => c.y).OrderBy(y => y), new[] { 4f, 4f, 5f, 4f }.OrderBy(y => y));
    }

    /// <summary>Fills the board but for the place of the current figure and one lone cell a row (and a column,
    /// and a zig-zag line) that the place leaves open: the move clears nothing and leaves room for no figure.</summary>
    [Theory]
    [InlineData(GameName.Pentas)]
    [InlineData(GameName.Pentamino)]
    [InlineData(GameName.Hexus)]
    public void TheGameIsOverWhenNoFigureFitsAfterTheMove(GameName game)
    {
        StartTests.Boot();
        Data.SetBool(true, game + "Tutorial");
        SceneLoader.LoadScene((int)game);
        Player.Run(1f);
        var grid = Grid.instance;
        // One hole per row: on the hex board at columns 0, 4, 8, 2, 6, 0, and elsewhere at 3r mod
        // columns, e.g. with 8 columns 0, 3, 6, 1, 4, 7, 2, 5.
        var holes = Enumerable.Range(0, grid.m_rows)
            .Select(r => game == GameName.Hexus ? At(2 * (2 * r % 5), r) : At(3 * r % grid.m_columns, r)).ToList();
        var cells = Enumerable.Range(0, grid.m_columns * grid.m_rows).Select(i => At(i % grid.m_columns, i / grid.m_columns)).ToList();
        // Takes the first cell, in row order, from which the current figure's shape lies wholly on
        // the board and off every hole.
        var place = cells.Select(c => Place(GameController.CurrentFigure, 0, c))
            .First(p => p.All(Grid.InsideBorder) && !p.Any(holes.Contains));
        // Fills every other cell, so only the place and the holes stay empty.
        foreach (var cell in cells.Except(place).Except(holes))
        {
            Fill(cell);
        }

        Draw(place);
        // The screen after a second of play is the one checked for the game-over dialog.
        string screen = StartTests.Do("wait 1");

        Assert.True(place.All(c => Is(c, "Full")));
        Assert.Contains("DlgGameOver", screen);
        // The finished game counts once in the statistics.
        Assert.Equal(1, SingletonGameObject<GameStatistics>.Instance.TotalGamesPlayedCount);
    }

    [Fact]
    public void TheHeldFigureKeepsTheGameGoingWhileItFits()
    {
        StartTests.Boot();
        Balance.Instance.GetFeature((int)GameName.Pentas, 1).BuyFeature();
        Balance.Instance.GetFeature((int)GameName.Pentas, 2).BuyFeature();   // the hold zone
        Play("Pentas", TutorialScenario.PentasTutorial);
        // Leaves only cells 0 to 4 of row 0 empty: five in a line.
        foreach (var cell in Grid.instance.m_grid.Cast<GridCell>().Where(c => c.GridCoordinates.y > 0 || c.GridCoordinates.x > 4).ToList())
        {
            cell.SetState(GridCellState.Full);
        }

        // Current and next are X and the held figure is I; only the held figure fits the gap, and
        // the game goes on.
        SetFigures("FigurePentas_X", "FigurePentas_X", "FigurePentas_I");
        // Runs the end check directly, not after a move.
        GameController.instance.CheckEndGame();
        Assert.DoesNotContain("DlgGameOver", StartTests.Do("wait 1"));
        Assert.False(GameController.instance.IsPause);

        SetFigures("FigurePentas_I", "FigurePentas_X");   // the second figure is then the next one
        GameController.instance.CheckEndGame();
        Assert.DoesNotContain("DlgGameOver", StartTests.Do("wait 1"));

        // Only X figures remain, none fits the five-cell line, and the check ends the game.
        SetFigures("FigurePentas_X", "FigurePentas_X");
        GameController.instance.CheckEndGame();
        Assert.Contains("DlgGameOver", StartTests.Do("wait 1"));
    }
}
