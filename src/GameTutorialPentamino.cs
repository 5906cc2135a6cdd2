/*
 * Pentamino tutorial that shows four five-cell figures, one per step. Step 1 also starts mouse
 * checking, and step 5 ends the tutorial. Each step makes the figure's cells blink with the
 * current figure's sprite and hands the cell list to the hand to move through.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTutorialPentamino : GameTutorialAbstract
{
    public override TutorialScenario MyScenario
    {
        get
        {
            return TutorialScenario.PentaminoTutorial;
        }
    }

    protected override void InitFigures()
    {
        m_figures = new Dictionary<string, List<Vector2>>
        {
            {   "FigurePentamino_Y",
                new List<Vector2>()
                {
                    new Vector2(7, 3),
                    new Vector2(6, 3),
                    new Vector2(5, 3),
                    new Vector2(4, 3),
                    new Vector2(5, 2)
                }
            },
            {   "FigurePentamino_V",
                new List<Vector2>()
                {
                    new Vector2(0, 3),
                    new Vector2(1, 3),
                    new Vector2(2, 3),
                    new Vector2(2, 4),
                    new Vector2(2, 5)
                }
            },
            {   "FigurePentamino_V_2",
                new List<Vector2>()
                {
                    new Vector2(1, 2),
                    new Vector2(2, 2),
                    new Vector2(3, 2),
                    new Vector2(3, 1),
                    new Vector2(3, 0)
                }
            },
            {   "FigurePentamino_I",
                new List<Vector2>()
                {
                    new Vector2(3, 7),
                    new Vector2(3, 6),
                    new Vector2(3, 5),
                    new Vector2(3, 4),
                    new Vector2(3, 3)
                }
            }
        };
    }

    public override void SetStep(int tutorialStep)
    {
        base.SetStep(tutorialStep);

        // A step with no case shows the previous figure again. From step 1 on, releasing the mouse
        // replays the current step.
        switch (tutorialStep)
        {
            case 1:
                StartCheckMouseClick();
                m_currentFigureCells = m_figures["FigurePentamino_Y"];
                break;
            case 2:
                m_currentFigureCells = m_figures["FigurePentamino_V"];
                break;
            case 3:
                m_currentFigureCells = m_figures["FigurePentamino_V_2"];
                break;
            case 4:
                m_currentFigureCells = m_figures["FigurePentamino_I"];
                break;
            case 5:
                // Returns so that no hint is drawn after completion has been recorded.
                EndTutorial();
                return;
        }

        SetFigureBlinkOnGrid(m_currentFigureCells, GameController.CurrentFigure.MySprite, 1f);
        // Passes the cell list exactly as stored in m_figures, as grid indices.
        HandTutorial.instance.MoveThroughPoints(m_currentFigureCells);
    }
}
