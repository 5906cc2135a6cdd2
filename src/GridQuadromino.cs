/*
 * Quadromino grid that clears both full rows and full columns. PlayerMove places a figure, clears
 * lines, updates the combo and score, raises events and checks for game end last. Cleared slots
 * are refilled with new empty cells that grow in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridQuadromino : Grid {
	
	private List<int> m_rowsToDelete = new List<int>();
	private List<int> m_columnsToDelete = new List<int>();
	
	/// <summary>
	/// Удаляет заполенные полностью линии
	/// </summary>
	/// <returns>Количество удаленных линий</returns>
	public override int DeleteAllFullRows()
	{		
		// Every full row and column is found on the unchanged grid before anything is removed, so
		// a cell lying in both a full row and a full column counts towards both.
		m_rowsToDelete.Clear();
		m_columnsToDelete.Clear();	
		for (int y = 0; y < m_rows; y++)
		{
			if (IsRowFull(y))
			{
				m_rowsToDelete.Add(y);
                // Raised when the top row is among the full rows.
                if (y == m_rows - 1) { Grid.DeleteTopRowEvent.SafeInvoke(); }
			}
		}
		for (int x = 0; x < m_columns; x++)
			if (isColumnFull(x)) { m_columnsToDelete.Add(x);			}

        for (int i = 0; i < m_rowsToDelete.Count; i++)
        {			
			StartCoroutine(FallingDownRow(m_rowsToDelete[i]));
			DeleteRow(m_rowsToDelete[i]);
			InstantiateRowWithEffect(m_rowsToDelete[i]);
		}
		for (int t = 0; t < m_columnsToDelete.Count; t++)
		{
			// The coroutine collects this column's full cells before its first yield, so it must
			// start before DeleteColumn nulls those slots. Cells already cleared with a row are
			// null and get skipped.
			StartCoroutine(FallingDownColumn(m_columnsToDelete[t]));
			DeleteColumn(m_columnsToDelete[t]);
			InstantiateColumnWithEffect(m_columnsToDelete[t]);
		}

		// Counts lines, not cells: 2 rows and 1 column give 3.
		int deletingCount = (m_columnsToDelete.Count + m_rowsToDelete.Count);
		DeleteRowsEvent(deletingCount);
		return deletingCount;
	}

	public override void PlayerMove(List<GridCell> cells)
	{		
		//Смена воскрешения фигур при установке игроком фигуры на поле
		EventManager.RollbackSaveFiguresEvent.SafeInvoke();
		PutFigureOnField(cells);
		
		if (GameController.DragFigure != null) // если это НЕ абилка
		{
            // The controller's reference to the placed figure is cleared before the figure is
            // destroyed.
            if (GameController.DragFigure == GameController.CurrentFigure) { GameController.CurrentFigure = null; }
            else if (GameController.DragFigure == GameController.HoldFigure) { GameController.HoldFigure = null; }

			Destroy(GameController.DragFigure.gameObject);
		}
		else //Определяет что это абилка если нет, то разрушает первую часть составной фигуры
		{
			GameController.CurrentFigure.ReduceFigure();
		}

		int deletingRows = DeleteAllFullRows();
		int multiplyFactorResult = 0;
		// With no cleared lines the combo resets and the score uses a multiplier of 0.
		if (deletingRows > 0)
		{
			multiplyFactorResult = GameController.instance.MakeCombo();
			ResetCellOrdersOnGrid();
			if (IsCleanField())
				CleanFieldEvent.SafeInvoke();
		}
		else
		{
			GameController.instance.ResetCombo();
		}
		int getScores = GameController.instance.CalculateScore(deletingRows, multiplyFactorResult);
		SingletonGameObject<GameStatistics>.Instance.CurrScore += getScores;
		PlayerMoveEvent.SafeInvoke(getScores, deletingRows, multiplyFactorResult);		
		// Runs last so it sees the updated grid and score.
		GameController.instance.CheckEndGame();
	}

	private void InstantiateColumnWithEffect(int x)
	{
		for (int y = 0; y < m_rows; y++)
		{
			if (m_grid[x, y] == null)
				InstantiateCell(x, y);
		}
	}

	private void InstantiateRowWithEffect(int y)
	{
		for (int x = 0; x < m_columns; x++)
		{
			if (m_grid[x, y] == null)
				InstantiateCell(x, y);
		}
	}

	private void InstantiateCell(int x, int y)
	{
		// Placed at world position (x, y), then parented to the grid.
		var cell = Instantiate(m_cellPrefab.gameObject, new Vector2(x, y), Quaternion.identity);
		var cellScript = cell.GetComponent<GridCellQuadromino>();
		cellScript.transform.parent = transform;
		cellScript.ShowCell();
		cellScript.SetGridCoordinates(x, y);
		m_grid[x, y] = cellScript;
		m_grid[x, y].SetState(GridCellState.Empty);
	}

	private void DeleteColumn(int column)
	{
		for (int y = 0; y < m_rows; y++)
		{
			// Only "Full"-tagged cells are removed; slots already nulled by a row clear are
			// skipped.
			if (m_grid[column, y] != null && m_grid[column, y].tag == "Full")
				m_grid[column, y] = null;
		}
	}

	private bool isColumnFull(int column)
	{
		for (int y = 0; y < instance.m_rows; y++)
		{
			if (instance.m_grid[column, y].tag != "Full")
				return false;
		}
		return true;
	}
	
	protected IEnumerator FallingDownColumn(int x)
	{
		List<GridCell> fallingBLocks = new List<GridCell>();
		for (int y = 0; y < m_rows; y++)
		{
			GridCell cell = m_grid[x, y];
			if (cell != null && cell.tag == "Full")
			{
				fallingBLocks.Add(cell);
			}
		}
		while (fallingBLocks.Count > 0)
		{
			// Cells fall one at a time in random order, 0.01 s apart.
			int aInd = UnityEngine.Random.Range(0, fallingBLocks.Count);
			fallingBLocks[aInd].FallDown();
			fallingBLocks.RemoveAt(aInd);			
			yield return new WaitForSeconds(0.01f);
		}
	}
}
