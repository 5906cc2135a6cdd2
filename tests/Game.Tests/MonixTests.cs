// Monix, reached from the menu at level 2 and played through host commands: a tap drops the current
// block on an empty cell, three of a kind in a row or column fill (the multi-colour block matches any),
// full rows clear and what is left to match fills once the grid stops; the game ends when no empty
// cell is left; undo puts the board and the blocks back one move while charges last.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MonixTests : GameTest
{
    #region Helpers
    /// <summary>From the menu: a level up (the header's own handler), Monix bought with the start gold,
    /// the given features of Monix opened (by id), then played from the Games tab, its tutorial done.</summary>
    static string PlayMonix(params int[] features)
    {
        StartTests.Boot();
        Data.SetBool(true, TutorialScenario.MonixTutorial.ToString());
        StartTests.Do("press MainMenuHeader.AddLevel");
        StartTests.Do("drag 0 0 0 0");
        ShopTasksTests.Reveal();
        StartTests.Do("click Monix/Buy");
        StartTests.Do("click DlgBuyGame/Buy");
        ShopTasksTests.Reveal();
        foreach (int id in features)
        {
            Balance.Instance.GetFeature((int)GameName.Monix, id).BuyFeature();
        }
        StartTests.Do("click Monix/Play");
        return StartTests.Do("wait 1");
    }

    static GridCell Cell(int x, int y)
    {
        return Grid.instance.m_grid[x, y];
    }

    /// <summary>A block of this sprite already on the cell.</summary>
    static void Put(int x, int y, Sprite sprite)
    {
        Cell(x, y).SetState(GridCellState.Drawed);
        Cell(x, y).MySprite = sprite;
    }

    static string Tap(int x, int y)
    {
        return StartTests.Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {0} {1}", x, y));
    }

    static int Score
    {
        get { return SingletonGameObject<GameStatistics>.Instance.CurrScore; }
    }

    static int Count(string tag)
    {
        return Grid.instance.m_grid.Cast<GridCell>().Count(c => c.CompareTag(tag));
    }
    #endregion

    [Fact]
    public void ATapDropsTheBlockThreeOfAKindFillAndTheFullRowClearsForTheMatchBonus()
    {
        string screen = PlayMonix();
        Assert.Equal("Monix", SceneManager.GetActiveScene().name);
        Assert.Contains("   0 .....\n", screen);
        Assert.Equal(0.8f, GameController.CurrentFigure.transform.localScale.x, 2);   // born, at its zone's size
        Assert.Equal(0.5f, GameController.NextFigure.transform.localScale.x, 2);
        var next = GameController.NextFigure;
        Sprite colour = GameController.CurrentFigure.MySprite;
        Put(0, 0, colour);
        Put(1, 0, colour);
        Cell(3, 0).SetState(GridCellState.Full);
        Cell(4, 0).SetState(GridCellState.Full);
        var above = new Sprite();
        Put(2, 1, above);

        screen = Tap(2, 0);

        Assert.Equal(5 + 10 + 3, Score);   // CalculateScore(1 row, combo 1, 3 matched)
        Assert.Contains("+18", screen);
        Assert.Equal(above, Cell(2, 0).MySprite);   // the rows above came down one
        Assert.Equal(1, Count("Drawed"));
        Assert.Equal(next, GameController.CurrentFigure);
        Assert.False(Grid.instance.IsMoving);
    }

    [Fact]
    public void TheMultiColourBlockMatchesAnyColourButTwoColoursNeverMatch()
    {
        PlayMonix();
        Sprite colour = GameController.CurrentFigure.MySprite;
        Put(0, 0, colour);
        Put(0, 1, BlockSpawnerMonix.MultiBlockSprite);

        Tap(0, 2);
        Assert.Equal(3, Count("Full"));

        Put(2, 4, new Sprite());
        Put(3, 4, GameController.CurrentFigure.MySprite);
        Tap(4, 4);
        Assert.Equal(3, Count("Drawed"));
        Assert.Equal(3, Count("Full"));
    }

    [Fact]
    public void WhatIsLeftToMatchFillsOnceTheGridStopsAndItsFullRowClearsToo()
    {
        PlayMonix();
        Sprite colour = GameController.CurrentFigure.MySprite;
        Put(0, 0, colour);
        Put(1, 0, colour);
        Cell(3, 0).SetState(GridCellState.Full);
        Cell(4, 0).SetState(GridCellState.Full);
        // Three alike in column 4, and row 1 full but for the lowest: once row 0 is gone and the grid
        // stops, they fill, and row 1 (by then row 0) clears as well.
        var other = new Sprite();
        for (int y = 1; y <= 3; y++)
        {
            Put(4, y, other);
        }
        for (int x = 0; x < 4; x++)
        {
            Cell(x, 1).SetState(GridCellState.Full);
        }

        Tap(2, 0);
        StartTests.Do("wait 2");

        Assert.Equal(0, Count("Drawed"));
        Assert.True(Cell(4, 0).CompareTag("Full"));    // the match's two upper cells, down two rows
        Assert.True(Cell(4, 1).CompareTag("Full"));
        Assert.False(Cell(0, 0).CompareTag("Full"));   // row 1 cleared after row 0
        Assert.Equal(18, Score);                       // the cascade scores nothing
        Assert.False(Grid.instance.IsMoving);
    }

    [Fact]
    public void TheGameIsOverWhenNoEmptyCellIsLeft()
    {
        PlayMonix();
        // Two alternating colours, so that no three match and no row is full.
        Sprite a = new Sprite(), b = new Sprite();
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 7; y++)
            {
                if (y > 0 || x > 1)
                {
                    Put(x, y, (x + y) % 2 == 0 ? a : b);
                }
            }
        }

        Tap(1, 0);
        Assert.DoesNotContain("DlgGameOver", StartTests.Do("wait 1"));
        Tap(0, 0);
        string screen = StartTests.Do("wait 1");

        Assert.Equal(0, Count("Empty"));
        Assert.Contains("DlgGameOver", screen);
        Assert.True(GameController.instance.IsPause);
    }

    [Fact]
    public void UndoPutsTheBoardBackOneMoveForACharge()
    {
        PlayMonix(1, 5);   // next figure, undo (1 charge)
        Sprite colour = GameController.CurrentFigure.MySprite;
        Put(0, 0, colour);
        Put(1, 0, colour);
        Cell(3, 0).SetState(GridCellState.Full);
        Cell(4, 0).SetState(GridCellState.Full);
        string placed = GameController.CurrentFigure.name, next = GameController.NextFigure.name;
        Tap(2, 0);   // row 0 clears, new cells come down
        Assert.False(Cell(0, 0).CompareTag("Drawed"));

        StartTests.Do("click Undo");

        Assert.Equal(placed, GameController.CurrentFigure.name);   // the blocks too
        Assert.Equal(next, GameController.NextFigure.name);
        Assert.Equal(0.8f, GameController.CurrentFigure.transform.localScale.x, 2);
        Assert.Equal(colour, Cell(0, 0).MySprite);
        Assert.Equal(colour, Cell(1, 0).MySprite);
        Assert.True(Cell(2, 0).CompareTag("Empty"));
        Assert.True(Cell(3, 0).CompareTag("Full"));
        Assert.Equal("0", GameObject.Find("Undo").GetComponentInChildren<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void WithNoChargeLeftUndoSaysSoAndTheBoardStays()
    {
        PlayMonix(1, 5);
        Tap(0, 0);
        StartTests.Do("click Undo");
        Assert.True(Cell(0, 0).CompareTag("Empty"));

        Tap(1, 0);
        string screen = StartTests.Do("click Undo");

        Assert.Contains("No uses left in this game", screen);
        Assert.True(Cell(1, 0).CompareTag("Drawed"));
    }
}
