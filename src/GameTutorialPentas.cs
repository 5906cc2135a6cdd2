/*
 * Drives a three-piece placement tutorial. InitFigures fills m_figures with fixed grid cells for
 * each piece. Each SetStep call picks the piece for that step, passes its cells with the current
 * figure's sprite to SetFigureBlinkOnGrid, and sends the hand through the same cells. Step 4 ends
 * the tutorial instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTutorialPentas : GameTutorialAbstract
{
    public override TutorialScenario MyScenario
    {
        get { return TutorialScenario.PentasTutorial; }
    }

    protected override void InitFigures()
    {
        m_figures = new Dictionary<string, List<Vector2>>();
        // Column 0, rows 0 to 3, plus (1,3). The next piece starts at (2,3) and the last at (7,3),
        // so the three pieces chain along row 3.
        m_figures.Add("Figure_J_180", new List<Vector2>()
        {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(0, 2),
            new Vector2(0, 3),
            new Vector2(1, 3)
        });

        m_figures.Add("Figure_I_90", new List<Vector2>()
        {
            new Vector2(2, 3),
            new Vector2(3, 3),
            new Vector2(4, 3),
            new Vector2(5, 3),
            new Vector2(6, 3),
        });

        m_figures.Add("Figure_J", new List<Vector2>()
        {
            new Vector2(7, 3),
            new Vector2(7, 2),
            new Vector2(7, 1),
            new Vector2(7, 0),
            new Vector2(6, 0)
        });

    }

    public override void SetStep(int tutorialStep)
    {
        base.SetStep(tutorialStep);

        switch (tutorialStep)
        {
            // Only step 1 calls StartCheckMouseClick.
            case 1:
                {
                    StartCheckMouseClick();
                    m_currentFigureCells = m_figures["Figure_J_180"];
                    break;
                }

            case 2:
                {
                    m_currentFigureCells = m_figures["Figure_I_90"];
                    break;
                }

            case 3:
                {
                    m_currentFigureCells = m_figures["Figure_J"];
                    break;
                }

            case 4:
                {
                    EndTutorial();
                    // Returns before the blink and hand calls, which would otherwise reuse the
                    // previous step's cells.
                    return;
                }
        }

        // Any step number without a case (0, or above 4) also reaches here with whatever
        // m_currentFigureCells last held.
        SetFigureBlinkOnGrid(m_currentFigureCells, GameController.CurrentFigure.MySprite, 1);
        HandTutorial.instance.MoveThroughPoints(m_currentFigureCells);
    }
}
