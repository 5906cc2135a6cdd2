/*
 * Builds and runs a grid whose odd columns sit m_yDelta lower than the even ones. Because of that
 * offset, a full row can be read either straight across one y or as a zigzag in which odd columns
 * use the index one higher. PlayerMove places a figure, deletes every full row of either kind,
 * drops the remaining cells in each column to fill the gaps, spawns replacement rows at the top,
 * then scores the move and checks for game end. Row deletion starts a falling coroutine before
 * clearing the grid entries. The column shift must follow deletion because it looks for the nulls
 * that deletion leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridHexus : Grid {

    [SerializeField]
    private float m_xDelta;

    [SerializeField]
    private float m_yDelta;

    protected override void InstantiateRow(int y)
    {
        for (int x = 0; x < m_columns; x++)
        {
            // For example, x = 3, y = 2 and m_yDelta = 0.5 give (3 * m_xDelta, 1.5); even columns
            // keep y unchanged.
            Vector2 pos = new Vector2(x * m_xDelta, x % 2 == 0 ? y : y - m_yDelta);

            var cell = Instantiate(m_cellPrefab, pos, Quaternion.identity);
            cell.transform.SetParent(transform);
            var gridCell = cell.GetComponent<GridCell>();
            gridCell.SetGridCoordinates(x, y);
            gridCell.SetState(GridCellState.Empty);
        }
    }

    protected override void InstantiateNewRowsAbove(int rowsCount)
    {
        for (int i = 0; i < rowsCount; i++)
        {
            for (int x = 0; x < m_columns; x++)
            {
                // New rows spawn rowsCount units above the top and are animated down by rowsCount.
                // With m_rows = 10 and rowsCount = 2, cells spawn at y 10 and 11, land at 8 and 9,
                // and take grid rows 8 and 9, which MoveColumn has freed.
                Vector2 pos = new Vector2(x * m_xDelta, x % 2 == 0 ? m_rows + i : m_rows + i - m_yDelta);

                var cell = Instantiate(m_cellPrefab.gameObject, pos, Quaternion.identity);
                cell.transform.SetParent(transform);
                var gridCell = cell.GetComponent<GridCell>();
                gridCell.SetState(GridCellState.Empty);
                gridCell.MoveTo(new Vector2(pos.x, pos.y - rowsCount));
                gridCell.SetGridCoordinates(x, m_rows - rowsCount + i);
            }
        }
    }

    public override void PlayerMove(List<GridCell> cells)
    {
        EventManager.RollbackSaveFiguresEvent.SafeInvoke();
        PutFigureOnField(cells);
        GameController.CurrentFigure.ReduceFigure();

        int deletedRowsCount = DeleteAllFullRows();
        int comboLevel = 0;
        if (deletedRowsCount > 0)
        {
            comboLevel = GameController.instance.MakeCombo();
            MoveGrid();
            Grid.DeleteRowsEvent.SafeInvoke(deletedRowsCount);
            InstantiateNewRowsAbove(deletedRowsCount);
            if (IsCleanField())
            {
                Grid.CleanFieldEvent.SafeInvoke();
            }
            ResetCellOrdersOnGrid();
        }
        else
        {
            // When no rows are cleared the combo resets, and comboLevel stays 0 for scoring.
            GameController.instance.ResetCombo();
        }

        // Every move earns MinScoreByMove plus whatever CalculateScore returns for the cleared row
        // count and combo level.
        int currentMoveScore = GameController.instance.MinScoreByMove + GameController.instance.CalculateScore(deletedRowsCount, comboLevel);
        GameStatistics.Instance.CurrScore += currentMoveScore;
        PlayerMoveEvent.SafeInvoke(currentMoveScore, deletedRowsCount, comboLevel);
        GameController.instance.CheckEndGame();
    }

    public override int DeleteAllFullRows()
    {
        int deletedRowsCount = 0;

        for (int y = 0; y < m_rows; y++)
        {
            int offset;
            // The || short-circuits, so the straight check runs first and IsUpperRowFull sets
            // offset to 1 only if that fails. Rows deleted earlier in this loop are already null,
            // so they cannot match again.
            bool deleted = IsLowerRowFull(y, out offset) || IsUpperRowFull(y, out offset);
            if (deleted)
            {
                // StartCoroutine runs the coroutine up to its first yield at once, so the falling
                // list is gathered before DeleteRowWithOffset nulls those entries.
                StartCoroutine(FallingDownRowWithOffset(y, offset));
                DeleteRowWithOffset(y, offset);
                deletedRowsCount++;

                if (y == m_rows - 1)
                {
                    Grid.DeleteTopRowEvent.SafeInvoke();
                }
            }
        }
        return deletedRowsCount;
    }

    private bool IsLowerRowFull(int y, out int offset)
    {
        offset = 0;
        for (int x = 0; x < m_columns; x++)
        {
            if (m_grid[x, y] == null || !m_grid[x, y].CompareTag("Full")) return false;
        }
        return true;
    }

    private bool IsUpperRowFull(int y, out int offset)
    {
        offset = 1;
        for (int x = 0; x < m_columns; x++)
        {
            var xOffset = x % 2 == 0 ? y : y + 1;
            // InsideBorder guards the y + 1 lookup. On the top row the odd columns fall outside
            // the grid, so a zigzag row starting there never counts.
            if (!InsideBorder(new Vector2(x, xOffset)) || m_grid[x, xOffset] == null || !m_grid[x, xOffset].CompareTag("Full")) return false;
        }
        return true;
    }

    protected IEnumerator FallingDownRowWithOffset(int y, int offset)
    {
        List<GridCell> fallingBLocks = new List<GridCell>();
        for (int x = 0; x < m_columns; x++)
        {
            var xOffset = x % 2 == 0 ? y : y + offset;
            if (xOffset >= m_rows) continue;
            var block = m_grid[x, xOffset];
            if (block != null)
            {
                fallingBLocks.Add(block);
            }
        }

        WaitForSeconds delay = new WaitForSeconds(0.01f);
        while (fallingBLocks.Count > 0)
        {
            // Blocks drop in random order, one every 0.01 s.
            int randomIndex = Random.Range(0, fallingBLocks.Count);
            fallingBLocks[randomIndex].FallDown();
            fallingBLocks.RemoveAt(randomIndex);
            yield return delay;
        }

    }

    private void DeleteRowWithOffset(int row, int offset)
    {
        for (int x = 0; x < m_columns; x++)
        {
            var xOffset = x % 2 == 0 ? row : row + offset;
            if (xOffset >= m_rows) continue;
            // Only the m_grid reference is cleared here, and only for cells tagged Full.
            if (m_grid[x, xOffset] != null && m_grid[x, xOffset].CompareTag("Full"))
            {
                m_grid[x, xOffset] = null;
            }
        }
    }

    private void MoveGrid()
    {
        for (int x = 0; x < m_columns; x++)
        {
            if (IsColumnHasNullCell(x))
            {
                MoveColumn(x);
            }
        }
    }

    private void MoveColumn(int x)
    {
        int nulCellCount = 0;
        // Counts gaps from the bottom, and each cell above moves down by the number of gaps below
        // it. With nulls at y 2 and 5, the cell at y 3 moves to 2 and the cell at y 6 moves to 4.
        for (int y = 0; y < m_rows; y++)
        {
            if (m_grid[x, y] == null)
            {
                nulCellCount++;
            }
            else if (nulCellCount > 0)
            {
                var gridCell = m_grid[x, y];
                gridCell.SetGridCoordinates(x, y - nulCellCount);
                // World y drops by the same count, one unit per row, matching the y spacing
                // InstantiateRow uses.
                gridCell.MoveTo(new Vector2(gridCell.transform.position.x, gridCell.transform.position.y - nulCellCount));
            }
        }
    }

    private bool IsColumnHasNullCell(int x)
    {
        for (int y = 0; y < m_rows; y++)
        {
            if (m_grid[x, y] == null)
            {
                return true;
            }
        }
        return false;
    }

}
