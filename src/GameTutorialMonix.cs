/*
 * Monix tutorial that highlights nine single-cell blocks, one per step, and ends the tutorial at
 * step 10. Before each new step, the previous block's blink is switched off. The new cell then
 * blinks with the current figure's sprite. The hand is moved to that cell through
 * MoveHandOnTutorialStep events, followed by a click hint.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTutorialMonix : GameTutorialAbstract
{
    public override TutorialScenario MyScenario
    {
        get
        {
            return TutorialScenario.MonixTutorial;
        }
    }

    protected override void InitFigures()
    {
        // Each block holds exactly one cell, so step n highlights a single grid cell; step 3, for
        // example, is (4, 3).
        m_figures = new Dictionary<string, List<Vector2>>
        {
            {   "MonixBlock_1",
                new List<Vector2>()
                {
                    new Vector2(0, 1)
                }
            },
            {   "MonixBlock_2",
                new List<Vector2>()
                {
                    new Vector2(1, 1)
                }
            },
            {   "MonixBlock_3",
                new List<Vector2>()
                {
                    new Vector2(4, 3)
                }
            },
            {   "MonixBlock_4",
                new List<Vector2>()
                {
                    new Vector2(0, 2)
                }
            },
            {   "MonixBlock_5",
                new List<Vector2>()
                {
                    new Vector2(1, 2)
                }
            },
            {   "MonixBlock_6",
                new List<Vector2>()
                {
                    new Vector2(3, 3)
                }
            },
            {   "MonixBlock_7",
                new List<Vector2>()
                {
                    new Vector2(0, 3)
                }
            },
            {   "MonixBlock_8",
                new List<Vector2>()
                {
                    new Vector2(1, 3)
                }
            },
            {   "MonixBlock_9",
                new List<Vector2>()
                {
                    new Vector2(2, 3)
                }
            }
        };
    }

    public override void SetStep(int tutorialStep)
    {
        base.SetStep(tutorialStep);

        // This is null only before the first step; after that, the last block's blink is turned
        // off. Going to step 3, for example, stops (1, 1) before (4, 3) starts. This also runs at
        // step 10, so the final block stops blinking before EndTutorial.
        if (m_currentFigureCells != null)
        {
            SetFigureBlinkOnGrid(m_currentFigureCells, GameController.CurrentFigure.MySprite, 1f, false);
        }
        switch (tutorialStep)
        {
            case 1:
                m_currentFigureCells = m_figures["MonixBlock_1"];
                break;
            case 2:
                m_currentFigureCells = m_figures["MonixBlock_2"];
                break;
            case 3:
                m_currentFigureCells = m_figures["MonixBlock_3"];
                break;
            case 4:
                m_currentFigureCells = m_figures["MonixBlock_4"];
                break;
            case 5:
                m_currentFigureCells = m_figures["MonixBlock_5"];
                break;
            case 6:
                m_currentFigureCells = m_figures["MonixBlock_6"];
                break;
            case 7:
                m_currentFigureCells = m_figures["MonixBlock_7"];
                break;
            case 8:
                m_currentFigureCells = m_figures["MonixBlock_8"];
                break;
            case 9:
                m_currentFigureCells = m_figures["MonixBlock_9"];
                break;
            // Returns right after ending, so no blink or hand event fires for a step that has no
            // block.
            case 10:
                EndTutorial();
                return;
        }

        SetFigureBlinkOnGrid(m_currentFigureCells, GameController.CurrentFigure.MySprite, 1f);
        // Index 0 is the block's only cell, and the hand event receives its grid indices rather
        // than a world position.
        MoveHandOnTutorialStep.MoveHandEvent.SafeInvoke(m_currentFigureCells[0]);
        MoveHandOnTutorialStep.ShowClickEvent.SafeInvoke();

    }
}
