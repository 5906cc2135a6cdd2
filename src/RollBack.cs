/*
 * Base of the undo feature. Before every change of the board or the figures (RollbackSaveFiguresEvent)
 * it keeps the names of the current, next and hold figures and has the subclass copy each cell's state
 * and sprite into m_gridCellStates and m_gridCellSprites, indexed [column, row] over the grid's size.
 * When the undo button fires (RollBackBtnDownEvent) it puts those figures back through the spawner's
 * SetFigureLine and has the subclass write the last copy back onto the board; with no copy yet it
 * does nothing.
 */
using UnityEngine;

public abstract class RollBack : MonoBehaviour
{
    protected GridCellState[,] m_gridCellStates;
    protected Sprite[,] m_gridCellSprites;

    private bool m_isSaved;

    private string m_currentFigureName;
    private string m_nextFigureName;
    private string m_holdFigureName;

    private void OnEnable()
    {
        EventManager.RollbackSaveFiguresEvent += OnSaveGrid;
        UseRollbackBtn.RollBackBtnDownEvent += OnRollBack;
    }

    private void OnDisable()
    {
        EventManager.RollbackSaveFiguresEvent -= OnSaveGrid;
        UseRollbackBtn.RollBackBtnDownEvent -= OnRollBack;
    }

    protected abstract void SaveGrid();

    protected abstract void ResetGrid();

    private void OnSaveGrid()
    {
        // The copies are sized on the first save, when the grid exists.
        if (m_gridCellStates == null)
        {
            m_gridCellStates = new GridCellState[Grid.instance.m_columns, Grid.instance.m_rows];
            m_gridCellSprites = new Sprite[Grid.instance.m_columns, Grid.instance.m_rows];
        }

        m_currentFigureName = NameOf(GameController.CurrentFigure);
        m_nextFigureName = NameOf(GameController.NextFigure);
        m_holdFigureName = NameOf(GameController.HoldFigure);
        SaveGrid();
        m_isSaved = true;
    }

    private void OnRollBack()
    {
        if (m_isSaved)
        {
            FigureSpawner.instance.SetFigureLine(m_nextFigureName, m_currentFigureName, m_holdFigureName);
            ResetGrid();
        }
    }

    /// <summary>A figure's name is its prefab's, which SetFigureLine finds it by.</summary>
    private static string NameOf(Figure figure)
    {
        return figure != null ? figure.name : null;
    }
}
