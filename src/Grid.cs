/*
 * Holds the board as a column-by-row array of GridCell objects and runs a player's move on it.
 * PlayerMove paints the placed cells and removes the used figure. It then clears full rows from
 * the bottom up while the rows above slide down, spawns fresh empty rows at the top, and works out
 * combo and score before raising the static events. Cells write themselves into m_grid through
 * SetGridCoordinates. IsMoving stays true from the first row shift until the top-right cell
 * reports that it has stopped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class Grid : MonoBehaviour
{
    /// <summary>
    /// Single board in the scene: Awake keeps the first one and destroys later duplicates, and
    /// static helpers such as InsideBorder read the size of this instance.
    /// </summary>
    public static Grid instance;
    public int m_rows;
    public int m_columns;
    [SerializeField] protected GameObject m_cellPrefab;

    private bool m_isNewRecord;

    public static System.Action CleanFieldEvent;
    public static System.Action DeleteTopRowEvent;
    public static System.Action<int> DeleteRowsEvent;
    public static System.Action<int, int, int> PlayerMoveEvent;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        } 
        else if (instance != this) {
            Destroy(this.gameObject);
        }
    }
    /*____ Подписка на события ____*/
    void OnEnable()
    {
        GridCell.StopGridEvent += OnStopGrid;        
    }

    void OnDisable()
    {
        GridCell.StopGridEvent -= OnStopGrid;
    }

    /// <summary>
    /// Indexed [column, row] with row 0 at the bottom, and each cell's world position starts equal
    /// to its indexes. Cells update this array themselves whenever their coordinates change.
    /// </summary>
    public GridCell[,] m_grid { get; protected set; }

    /// <summary>
    /// Set when rows start shifting and cleared by GridCell.StopGridEvent; Hint shows nothing while
    /// it is true.
    /// </summary>
    public bool IsMoving { get; protected set; }
    public bool IsInstantiatedGrid { get; protected set; }
    

    /// <summary>
    /// Only drops the array references to Full-tagged cells; the cell objects stay alive, so
    /// FallingDownRow can still animate them.
    /// </summary>
    protected void DeleteRow(int row)
    {
        for (int x = 0; x < m_columns; ++x) {
            if (m_grid[x, row] != null && m_grid[x, row].CompareTag("Full")) {
                m_grid[x, row] = null;
            }                
        }
    }

    /// <summary>
    /// Gold cells count as filled too, because the gold state keeps the Full tag.
    /// </summary>
    protected bool IsRowFull(int RowNumber)
    {
        for (int x = 0; x < instance.m_columns; ++x) {
            if (m_grid[x, RowNumber] == null || !m_grid[x, RowNumber].CompareTag("Full")) {
                return false;
            }                
        }
        return true;
    }    

    // Проверяем, доступна ли вставка фигуры
    public bool CanIPutTheFigure(Figure figure)
    {
        // Every highlighted block must lie inside the board and off any Full-tagged cell; a single
        // failing block rejects the whole figure.
        for (int i = 0; i < figure.BacklightFigure.GetBlockPositions().Length; i++) {            
            Vector2 blockPosition = figure.BacklightFigure.GetBlockPositions()[i];
            if (!InsideBorder(blockPosition)) {
                return false;
            }
            if (m_grid[(int)blockPosition.x, (int)blockPosition.y] != null && m_grid[(int)blockPosition.x, (int)blockPosition.y].tag == "Full")
            {
                return false;
            }
        }
        return true;
    }

    
    /// <summary>
    /// Shifts one row down by rowsCount, both in m_grid and on screen. It relies on the destination
    /// row already being vacant, which the bottom-to-top scan of DeleteAllFullRows ensures.
    /// </summary>
    protected virtual void MoveRow(int row, int rowsCount)
    {
        IsMoving = true;
        for (int x = 0; x < m_columns; ++x) {
            GridCell gridCell = m_grid[x, row];
            if (gridCell != null) {
                gridCell.SetGridCoordinates(x, row - rowsCount);
                float x_pos = gridCell.transform.position.x;
                float y_pos = gridCell.transform.position.y - rowsCount;
                gridCell.MoveTo(new Vector2(x_pos, y_pos));
            }
        }
    }

    // Проверяем и удаляем все заполненные линии
    public virtual int DeleteAllFullRows()
    {
        int rowsDeletedCount = 0;
        // Scans from the bottom up, so each kept row drops by the number of full rows found below
        // it. Example on 8 rows with rows 2 and 4 full: row 3 moves to 2, rows 5 to 7 move to 3 to
        // 5, and the two freed top rows are refilled by InstantiateNewRowsAbove.
        for (int row_num = 0; row_num < m_rows; ++row_num) {
			if (IsRowFull(row_num)) {
				// Must start before DeleteRow: StartCoroutine runs up to the first yield at once,
				// so the row's cells are collected while they are still in m_grid.
				StartCoroutine(FallingDownRow(row_num));
				DeleteRow(row_num);
				++rowsDeletedCount;
				// Signals that the top row itself was among the cleared rows.
				if (row_num == m_rows - 1)
					DelegateExtensions.SafeInvoke(DeleteTopRowEvent);
			} else if (rowsDeletedCount > 0) {
                MoveRow(row_num, rowsDeletedCount);
            }
        }

        if (rowsDeletedCount > 0) {
            DeleteRowsEvent(rowsDeletedCount);
        }

        return rowsDeletedCount;
    }

    // Ход игрока
    virtual public void PlayerMove(List <GridCell> cells)
    {
        // Raised before anything on the board changes.
        DelegateExtensions.SafeInvoke(EventManager.RollbackSaveFiguresEvent);

        // Runs while DragFigure is still set, because the painted cells take their figure and
        // sprites from it.
        PutFigureOnField(cells);
        if (GameController.DragFigure != null) {
            if (GameController.DragFigure == GameController.CurrentFigure)
                GameController.CurrentFigure = null;
            else if (GameController.DragFigure == GameController.HoldFigure)
                GameController.HoldFigure = null;
            Destroy(GameController.DragFigure.gameObject);
        } else {            
            // Without a dragged figure, the current figure is reduced rather than destroyed.
            GameController.CurrentFigure.ReduceFigure();
        }

        int rowsDeleted = DeleteAllFullRows();
		int combo = 0;
		if (rowsDeleted > 0)
		{
			combo = GameController.instance.MakeCombo();
			// Refills exactly the top rows that DeleteAllFullRows vacated, so m_grid has no null
			// slots before IsCleanField and ResetCellOrdersOnGrid read every cell.
			InstantiateNewRowsAbove(rowsDeleted);
            if(IsCleanField()){
                DelegateExtensions.SafeInvoke(CleanFieldEvent);
            }
            ResetCellOrdersOnGrid();
		}
		else
		{
			// A move that clears nothing breaks the combo chain.
			GameController.instance.ResetCombo();
		}
		// Score is computed even when zero rows were cleared.
		int score = GameController.instance.CalculateScore(rowsDeleted, combo);
		SingletonGameObject<GameStatistics>.Instance.CurrScore += score;
		DelegateExtensions.SafeInvoke(PlayerMoveEvent, score, rowsDeleted, combo);
        GameController.instance.CheckEndGame();
    }

    public void PlayerMove(Vector2[] cellPositions)
    {
        // Positions are truncated to ints and must lie inside the board.
        List<GridCell> cells = new List<GridCell>();
        for (int i = 0; i < cellPositions.Length; i++) {            
            cells.Add(m_grid[(int)cellPositions[i].x, (int)cellPositions[i].y]);
        }
        PlayerMove(cells);
    }

    // Вставка фигуры на поле
    virtual protected void PutFigureOnField(List<GridCell> cells)
    {
        // A dragged figure takes priority over the current one.
        Figure figure = GameController.DragFigure != null? GameController.DragFigure : GameController.CurrentFigure;

        for (int i = 0; i < cells.Count; i++) {
            cells[i].MySprite = figure.MySprite;
            if (figure.IsGold)
                cells[i].SetState(GridCellState.Gold);
            else
                cells[i].SetState(GridCellState.Full);
        }
    }

    public bool ComparePositions(Vector2[] figureBlockPositions, Vector2[] tutorialBlockPositions)
    {
        // Returns true as soon as any one block matches, not all of them; for example, a figure at
        // (1,1),(2,1) against tutorial cells (2,1),(3,1) returns true.
        for (int i = 0; i < figureBlockPositions.Length; i++) {
            if(tutorialBlockPositions.Contains(figureBlockPositions[i])) {
                return true;
            }
        }
        return false;
    }

    virtual protected void InstantiateNewRowsAbove(int rowsCount)
    {
        // New rows take the top indexes; for example, 10 rows with 2 cleared get indexes 8 and 9.
        // They spawn above the board at m_rows + y and slide down by rowsCount into place.
        int indexY = m_rows - rowsCount;
        for (int y = 0; y < rowsCount; ++y) {
            for (int x = 0; x < m_columns; ++x) {                
                GameObject cell = Instantiate(m_cellPrefab.gameObject, new Vector2(x, m_rows + y), Quaternion.identity);                
                cell.transform.parent = this.transform;
                GridCell cellScript = cell.GetComponent<GridCell>();
                cellScript.SetState(GridCellState.Empty);
                cellScript.MoveTo(new Vector2(x, cell.transform.position.y - rowsCount));
                cellScript.SetGridCoordinates(x, indexY);
            }
            indexY++;
        }
    }

    virtual protected void InstantiateRow(int y)
    {
        for (int x = 0; x < m_columns; ++x) {
            // Only empty slots get a new cell.
            if (m_grid[x, y] == null) {
                GameObject cell = Instantiate(m_cellPrefab.gameObject, new Vector2(x, y), Quaternion.identity);                
                cell.transform.parent = this.transform;
                m_grid[x, y] = cell.GetComponent<GridCell>();
                m_grid[x, y].SetState(GridCellState.Empty);
                m_grid[x, y].SetGridCoordinates(x, y);
            }
        }
    }

    /// <summary>
    /// Coroutine: allocates a fresh array and fills every row, then waits one frame before
    /// IsInstantiatedGrid turns true.
    /// </summary>
    virtual public IEnumerator InstantiateGrid()
    {
        IsInstantiatedGrid = false;
        m_grid = new GridCell[m_columns, m_rows];
        for (int i = 0; i < m_rows; ++i)
		{
			InstantiateRow(i);
		}
		ResetCellOrdersOnGrid();
        yield return null;
        IsInstantiatedGrid = true;
    }

    private void OnStopGrid()
    {
        IsMoving = false;
    }

    protected void ResetCellOrdersOnGrid()
    {
        // Gives each cell its own z, so overlapping sprites stack in a fixed order. Z starts at 0
        // for the top-left cell and drops by 0.01 per cell, going right and then down; on 8
        // columns by 10 rows the bottom-right cell ends near -0.79. Every slot must be filled.
        float index = 0;
        for (int y = m_rows - 1; y >= 0; y--) {
		    for (int x = 0; x < m_columns; x++) {
                Vector3 pos = m_grid[x, y].transform.position;
                pos.z = index;
                m_grid[x, y].transform.position = pos;
                index -= 0.01f;
            }
        }
    }

    // Округление координат фигуры
    public static Vector2 RoundVec2 (Vector2 v) {
		// Mathf.RoundToInt sends halves to the even integer, so (2.5, 3.6) becomes (2, 4).
		return new Vector2 (Mathf.RoundToInt (v.x), Mathf.RoundToInt (v.y));
	}

    // Проверка границ поля
    public static bool InsideBorder(Vector2 pos)
    {
        // Casts truncate toward zero, so x = 7.9 counts as column 7.
        return ((int)pos.x >= 0 && (int)pos.x < instance.m_columns && (int)pos.y >= 0 && (int)pos.y < instance.m_rows);
    }

    protected bool IsCleanField()
    {
        for (int x = 0; x < m_columns; x++) {
            for (int y = 0; y < m_rows; y++) {
                // Reads every slot, so every slot must be filled.
                if(m_grid[x,y].CompareTag("Full")){
                    return false;
                }
            }
        }
        return true;
    }

    protected IEnumerator FallingDownRow(int y)
    {        
        // Snapshot of the row, taken before DeleteRow clears the references.
        List<GridCell> fallingBLocks = new List<GridCell>();
        for (int x = 0; x < m_columns; x++) {
            if (m_grid[x, y] != null) {
                fallingBLocks.Add(m_grid[x, y]);
            }            
        }

		WaitForSeconds delay = new WaitForSeconds(0.01f);
		while(fallingBLocks.Count > 0)
		{
            // Blocks fly off in random order, one per wait of 0.01 s.
            int randomIndex = Random.Range(0, fallingBLocks.Count);
            fallingBLocks[randomIndex].FallDown();
            fallingBLocks.RemoveAt(randomIndex);
			yield return delay;
		}
    }
}
