/*
 * Hexus tutorial that shows three named figures, one per step. Step 1 also turns on mouse
 * checking, and step 4 ends the tutorial. Each step makes the figure's cells blink with the
 * current figure's sprite and sends the hand through those cells' world positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTutorialHexus : GameTutorialAbstract
{
    public override TutorialScenario MyScenario
    {
        get
        {
            return TutorialScenario.HexusTutorial;
        }
    }

    protected override void InitFigures()
    {
        m_figures = new Dictionary<string, List<Vector2>>
        {
            {   "FigureHexus_P_60",
                new List<Vector2>()
                {
                    new Vector2(0, 1), new Vector2(1, 2), new Vector2(2, 2), new Vector2(2, 1)
                }
            },
            {   "FigureHexus_S_45",
                new List<Vector2>()
                {
                    new Vector2(3, 2), new Vector2(4, 1), new Vector2(5, 2), new Vector2(6, 1)
                }
            },
            {   "FigureHexus_P_0_mirror",
                new List<Vector2>()
                {
                    new Vector2(8, 0), new Vector2(8, 1), new Vector2(8, 2), new Vector2(7, 2)
                }
            }
        };
    }

    public override void SetStep(int tutorialStep)
    {
        base.SetStep(tutorialStep);

        // A step number with no case keeps the previous m_currentFigureCells, so the same figure
        // is shown again.
        switch (tutorialStep)
        {
            case 1:
                StartCheckMouseClick();
                m_currentFigureCells = m_figures["FigureHexus_P_60"];
            break;
            case 2:
                m_currentFigureCells = m_figures["FigureHexus_S_45"];
            break;
            case 3:
                m_currentFigureCells = m_figures["FigureHexus_P_0_mirror"];
                break;
            case 4:
                // Returns so that no hint or hand movement follows the end of the tutorial.
                EndTutorial();
                return;
        }

        SetFigureBlinkOnGrid(m_currentFigureCells, GameController.CurrentFigure.MySprite, 1f);
        HandTutorial.instance.MoveThroughPoints(GetWorldCellsOnGridPosition(m_currentFigureCells));
    }

    /// <summary>
    /// Converts grid indices to the cells' transform positions, keeping their order; for example,
    /// (2, 1) becomes the position of Grid.instance.m_grid[2, 1].
    /// </summary>
    private List<Vector2> GetWorldCellsOnGridPosition(List<Vector2> cells)
    {
        List<Vector2> worldCells = new List<Vector2>();
        for (int i = 0; i < cells.Count; ++i)
        {
            GridCell cell = Grid.instance.m_grid[(int)cells[i].x, (int)cells[i].y];
            worldCells.Add(cell.transform.position);
        }

        return worldCells;
    }
}
