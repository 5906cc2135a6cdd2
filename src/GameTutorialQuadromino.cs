/*
 * Runs a four-piece placement tutorial. InitFigures fixes the grid cells of each piece. SetStep
 * picks the piece for steps 1 to 4, makes its cells blink with the current figure's sprite, and
 * sends HandTutorial.instance through them. Step 5 ends the tutorial, and only step 1 calls
 * StartCheckMouseClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTutorialQuadromino : GameTutorialAbstract
{
    public override TutorialScenario MyScenario
    {
        get { return TutorialScenario.QuadrominoTutorial; }
    }

    protected override void InitFigures()
    {
        m_figures = new Dictionary<string, List<Vector2>>();
        m_figures.Add("FigureQuadromino_J_180", new List<Vector2>()
        {
            new Vector2(4, 0),
            new Vector2(4, 1),
            new Vector2(4, 2),
            new Vector2(5, 2)
        });

        // Together with FigureQuadromino_I_90_2, this fills row 3 from column 0 to column 7.
        m_figures.Add("FigureQuadromino_I_90", new List<Vector2>()
        {
            new Vector2(0, 3),
            new Vector2(1, 3),
            new Vector2(2, 3),
            new Vector2(3, 3),
        });

        // Listed from row 7 down to row 4, so the hand path ends just above (4,3), the first cell
        // of the last piece.
        m_figures.Add("FigureQuadromino_I_0", new List<Vector2>()
        {
            new Vector2(4, 7),
            new Vector2(4, 6),
            new Vector2(4, 5),
            new Vector2(4, 4),
        });

        m_figures.Add("FigureQuadromino_I_90_2", new List<Vector2>()
        {
            new Vector2(4, 3),
            new Vector2(5, 3),
            new Vector2(6, 3),
            new Vector2(7, 3),
        });

    }

    public override void SetStep(int tutorialStep)
    {
        base.SetStep(tutorialStep);

        switch (tutorialStep)
        {
            case 1:
                {
                    StartCheckMouseClick();
                    m_currentFigureCells = m_figures["FigureQuadromino_J_180"];
                    break;
                }

            case 2:
                {
                    m_currentFigureCells = m_figures["FigureQuadromino_I_90"];
                    break;
                }

            case 3:
                {
                    m_currentFigureCells = m_figures["FigureQuadromino_I_0"];
                    break;
                }

            case 4:
                {
                    m_currentFigureCells = m_figures["FigureQuadromino_I_90_2"];
                    break;
                }

            case 5:
                {
                    // Returns early so the blink and hand calls below are skipped.
                    EndTutorial();
                    return;
                }
        }

        // Step numbers without a case reach this line with the cells left from the previous call.
        SetFigureBlinkOnGrid(m_currentFigureCells, GameController.CurrentFigure.MySprite, 1);
        HandTutorial.instance.MoveThroughPoints(m_currentFigureCells);
    }
}
