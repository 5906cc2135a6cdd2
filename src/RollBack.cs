/*
 * Base of the undo feature. Before every change of the board (RollbackSaveFiguresEvent) it has the
 * subclass copy each cell's state and sprite into m_gridCellStates and m_gridCellSprites, indexed
 * [column, row] over the grid's size. When the undo button fires (RollBackBtnDownEvent) it has the
 * subclass write the last copy back onto the board; with no copy yet it does nothing.
 */
using UnityEngine;

public abstract class RollBack : MonoBehaviour
{
    protected GridCellState[,] m_gridCellStates;
    protected Sprite[,] m_gridCellSprites;

    private bool m_isSaved;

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

        SaveGrid();
        m_isSaved = true;
    }

    private void OnRollBack()
    {
        if (m_isSaved)
        {
            ResetGrid();
        }
    }
}
