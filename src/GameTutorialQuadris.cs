/*
 * Runs a three-piece placement tutorial with hard-coded grid cells. Each step stores one piece's
 * cells through SetFigure, which makes them blink with the current figure's sprite. It then moves
 * m_hand from the spawner's figure position to one cell of that piece. Step 4 ends the tutorial,
 * and the overridden EndTutorial records completion in IsEndTutorial.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTutorialQuadris : GameTutorialAbstract
{
    public override TutorialScenario MyScenario
    {
        get { return TutorialScenario.QuadisTutorial; }
    }

    protected override void InitFigures()
    {
        m_figures = new Dictionary<string, List<Vector2>>();
        m_figures.Add("Figure_L", new List<Vector2>()
        {
            new Vector2(0, 2),
            new Vector2(0, 3),
            new Vector2(0, 4),
            new Vector2(1, 4)
        });

        m_figures.Add("Figure_I", new List<Vector2>()
        {
            new Vector2(2, 4),
            new Vector2(3, 4),
            new Vector2(4, 4),
            new Vector2(5, 4),
        });

        m_figures.Add("Figure_J", new List<Vector2>()
        {
            new Vector2(6, 4),
            new Vector2(7, 4),
            new Vector2(7, 3),
            new Vector2(7, 2),
        });

    }

    /// <summary>
    /// Completion flag kept in Data, keyed by the scenario enum's name. It is static, so it can be
    /// read and written without an instance.
    /// </summary>
    public static bool IsEndTutorial
    {
        get { return Data.GetBool(TutorialScenario.QuadisTutorial.ToString()); }
        set { Data.SetBool(value, TutorialScenario.QuadisTutorial.ToString()); }
    }

    public override void SetStep(int tutorialStep)
    {
        base.SetStep(tutorialStep);

        switch (tutorialStep)
        {
            case 1:
                {
                    Step_1();
                    break;
                }

            case 2:
                {
                    Step_2();
                    break;
                }

            case 3:
                {
                    Step_3();
                    break;
                }

            case 4:
                {
                    EndTutorial();
                    return;
                }
        }
    }

    private void Step_1()
    {
        SetFigure(m_figures["Figure_L"]);
        // SetFigure must run first, because the hand target is read from m_currentFigureCells;
        // index 1 of Figure_L is (0,3).
        m_hand.MoveThroughPoints(new List<Vector2> { FigureSpawner.CurrentFigurePosition, m_currentFigureCells[1] });
        StartCheckMouseClick();
    }

    private void Step_2()
    {
        SetFigure(m_figures["Figure_I"]);
        // Index 2 of Figure_I is (4,4), its third cell along row 4.
        m_hand.MoveThroughPoints(new List<Vector2> { FigureSpawner.CurrentFigurePosition, m_currentFigureCells[2] });
    }

    private void Step_3()
    {
        SetFigure(m_figures["Figure_J"]);
        // Index 2 of Figure_J is (7,3), the cell just below the corner at (7,4).
        m_hand.MoveThroughPoints(new List<Vector2> { FigureSpawner.CurrentFigurePosition, m_currentFigureCells[2] });
    }

    private void SetFigure(List<Vector2> figureCells)
    {
        m_currentFigureCells = figureCells;
        SetFigureBlinkOnGrid(m_currentFigureCells, GameController.CurrentFigure.MySprite, 1);
    }

    protected override void EndTutorial()
    {
        base.EndTutorial();

        // Set only after base.EndTutorial has run.
        IsEndTutorial = true;
    }
}
