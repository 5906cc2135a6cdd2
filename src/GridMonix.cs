/*
 * Grid for Monix, where traced cells are matched in lines of three by sprite. PlayerMove checks
 * the row and column of the first traced cell for runs of three equal sprites, with the multi
 * block sprite acting as a wildcard. It fills the matched cells, clears full rows, refills them
 * from above and scores the move. When StopGridEvent fires, the same matching and row clearing run
 * across the whole grid. The match helpers return reused list fields, so callers copy the results
 * before the next call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GridMonix : Grid {
	private GameControllerMonix m_gameController;

    private List<GridCell> m_vercticalMatchedCells = new List<GridCell>();
	
    private List<GridCell> m_harizonalMatchedCells = new List<GridCell>();

    private List<GridCell> m_allMatchedCells = new List<GridCell>();

    private void OnEnable() {
        GridCell.StopGridEvent += OnStopGrid;
		m_gameController = GameController.instance as GameControllerMonix;
    }

    private void OnDisable() {
        GridCell.StopGridEvent -= OnStopGrid;
    }

    public override void PlayerMove(List<GridCell> cells) {
        m_allMatchedCells.Clear();
        // The row and column come from the first traced cell's world position, which equals its
        // grid coordinates.
        m_allMatchedCells.AddRange(GetMatchedCellsOnRow((int)cells[0].transform.position.y));
        // The lambda checks against the row matches already added, so a cell shared by the row and
        // the column is counted once.
        m_allMatchedCells.AddRange(GetMatchedCellsOnColumn((int)cells[0].transform.position.x).FindAll(cell => !m_allMatchedCells.Contains(cell)));

        
        if (m_allMatchedCells.Count > 0) {
            // Runs before CurrentFigure is destroyed and nulled, because PutFigureOnField reads
            // its sprite.
            PutFigureOnField(m_allMatchedCells);
		}

        Destroy(GameController.CurrentFigure.gameObject);
        GameController.CurrentFigure = null;

        int rowToDelCount = DeleteAllFullRows();
		int combo = 1;

		if (rowToDelCount > 0) {
			combo = GameController.instance.MakeCombo();
            InstantiateNewRowsAbove(rowToDelCount);
            if (IsCleanField()) {
				CleanFieldEvent.SafeInvoke();
            }
			ResetCellOrdersOnGrid();
		} else {
          	GameController.instance.ResetCombo();
        }
		// The matched count still comes from this move's list.
		int score = m_gameController.CalculateScore(rowToDelCount, combo, m_allMatchedCells.Count);
		SingletonGameObject<GameStatistics>.Instance.CurrScore += score;
		PlayerMoveEvent.SafeInvoke(score, rowToDelCount, combo);
		
        GameController.instance.CheckEndGame();
    }

    /// <summary>
    /// Slides a three-cell window along the row, starting at each column. A window stops at the
    /// edge or at a cell that is not Drawed. Multi block cells always fit, and the first other
    /// sprite sets the sprite the rest must equal. A full window adds each of its cells once. For
    /// example, red, multi, red, red at x 0 to 3 give matching windows at 0 and 1, which collect
    /// four cells; if x 4 is not Drawed, the window at 2 stops there with matches found and the
    /// scan ends. So only the first run of matches in a row is returned.
    /// </summary>
    private List<GridCell> GetMatchedCellsOnRow(int y) {
        m_harizonalMatchedCells.Clear();

		List<GridCell> Combination = new List<GridCell>();
        
        bool mustBeSaved = false;
        for (int i = 0; i < m_columns; i++) {
            Sprite condition = null;
			Combination.Clear();

			for (int j = 0; j < 3; j++) {
				int checkX = i + j;
				if (checkX >= m_columns || m_grid[checkX, y] == null || m_grid[checkX, y].tag != "Drawed") {
					if (m_harizonalMatchedCells.Count >= 3) {
						mustBeSaved = true;
					}
					break;
				}

				GridCell checkElem = m_grid[checkX, y];
				if (checkElem.MySprite == BlockSpawnerMonix.MultiBlockSprite) {
					Combination.Add(checkElem);
					continue;
				} 
				
				if (condition == null || checkElem.MySprite == condition) {
					Combination.Add(checkElem);
					if (condition == null) {
						condition = checkElem.MySprite;
					}
				}
			}

			if (Combination.Count == 3) {
                foreach (GridCell combElem in Combination) {
					if (!m_harizonalMatchedCells.Contains(combElem)) {
                    	m_harizonalMatchedCells.Add(combElem);
					}
                }                
            }
            if (mustBeSaved) {                            
                break;
            }
        }
        
        return m_harizonalMatchedCells;
    }
    
    /// <summary>
    /// The same scan as the row version, moving up the column from y 0.
    /// </summary>
    private List<GridCell> GetMatchedCellsOnColumn(int x) {
        m_vercticalMatchedCells.Clear();

		List<GridCell> Combination = new List<GridCell>();
        
        bool mustBeSaved = false;
        for (int j = 0; j < m_rows; j++) {
            Sprite condition = null;
			Combination.Clear();     
	
            for (int i = 0; i < 3; i++) {
                int checkY = j + i;
				if (checkY >= m_rows || m_grid[x, checkY] == null || m_grid[x, checkY].tag != "Drawed") {
					if (m_vercticalMatchedCells.Count >= 3) {
						mustBeSaved = true;
					}
					break;
				}

				GridCell checkElem = m_grid[x, checkY];

				if (checkElem.MySprite == BlockSpawnerMonix.MultiBlockSprite) {
					Combination.Add(checkElem);
					continue;
				} 
				
				if (condition == null || checkElem.MySprite == condition) {
					Combination.Add(checkElem);
					if (condition == null) {
						condition = checkElem.MySprite;
					}
				}
            }

			if (Combination.Count == 3) {
                foreach (GridCell combElem in Combination) {
					if (!m_vercticalMatchedCells.Contains(combElem)) {
                    	m_vercticalMatchedCells.Add(combElem);
					}
                }
            }

            if (mustBeSaved) {                            
                break;
            }
        }
        return m_vercticalMatchedCells;
    }
    
    protected override void PutFigureOnField(List<GridCell> cells) {
        if (cells.Count > 0) {
            for (int i = 0; i < cells.Count; i++) {
                if (cells[i] != null) {
                    cells[i].MySprite = GameController.CurrentFigure.MySprite;
                    cells[i].SetState(GridCellState.Full);
                }
            }
        }
    }
    
    protected override void InstantiateNewRowsAbove(int rowsCount) {
        // Half the time, one new cell in the random column r starts Full. The flag clears after
        // the first such cell, so at most one appears across all the new rows.
        bool instantiatedCombo = Random.Range(0, 2) == 0 ? false : true;
        int r = Random.Range(0, m_columns);

        // New rows take the top grid indices. For example, with 10 rows and 2 cleared, cells are
        // created at y 10 and 11, given rows 8 and 9, and moved down by 2 into place.
        int gridPositionY = m_rows - rowsCount;
        for (int i = 0; i < rowsCount; i++) {
            for (int j = 0; j < m_columns; j++) {
                GameObject newCell = Instantiate(m_cellPrefab, new Vector2(j, m_rows + i), Quaternion.identity);
                GridCell newGridCell = newCell.GetComponent<GridCell>();
                newGridCell.transform.parent = transform;
                newGridCell.SetGridCoordinates(j, gridPositionY);

                if (instantiatedCombo && j == r) {
                    newGridCell.SetState(GridCellState.Full);					
                    instantiatedCombo = false;
                } else {
                    newGridCell.SetState(GridCellState.Empty);					
                }
                newGridCell.MoveTo(new Vector2(j, newCell.transform.position.y - rowsCount));
            }
            gridPositionY += 1;
        }
    }
    
    /// <summary>
    /// Adds columns first and then rows, without removing duplicates. A cell in both a column match
    /// and a row match appears twice, and PutFigureOnField simply fills it again.
    /// </summary>
    private List<GridCell> FindMatchedCellsOnGrid() {
        m_allMatchedCells.Clear();
        for (int i = 0; i < m_columns; i++) {
            m_allMatchedCells.AddRange(GetMatchedCellsOnColumn(i));
        }

        for (int j = 0; j < m_rows; j++) {
            m_allMatchedCells.AddRange(GetMatchedCellsOnRow(j));
        }
        return m_allMatchedCells;
    }

    /// <summary>
    /// Fills matches across the whole board, clears and refills full rows, and then clears
    /// IsMoving.
    /// </summary>
    private void OnStopGrid() {
        PutFigureOnField(FindMatchedCellsOnGrid());
        int rowToDelCount = DeleteAllFullRows();
        if (rowToDelCount > 0) {
            InstantiateNewRowsAbove(rowToDelCount);
		}
		IsMoving = false;
    }
    
    /// <summary>
    /// Builds the grid one cell per frame in random order, placing each cell at its grid
    /// coordinates. IsInstantiatedGrid stays false until every cell exists, and BlockSpawnerMonix
    /// waits for it before the first spawn.
    /// </summary>
    public override IEnumerator InstantiateGrid() {
        IsInstantiatedGrid = false;
        m_grid = new GridCell[m_columns, m_rows];

        List<Vector2> cellPositions = new List<Vector2>();
        for (int i = 0; i < m_columns; i++) {
            for (int j = 0; j < m_rows; j++) {
                cellPositions.Add(new Vector2(i, j));
            }
        }
        
        while (cellPositions.Count != 0) {
            Vector2 randomPosition = cellPositions[Random.Range(0, cellPositions.Count)];
            GameObject square = Instantiate(m_cellPrefab, randomPosition, Quaternion.identity);
            square.transform.parent = transform;
            square.GetComponent<GridCell>().SetState(GridCellState.Empty);
            square.GetComponent<GridCell>().SetGridCoordinates((int)randomPosition.x, (int)randomPosition.y);
            square.GetComponent<Animator>().SetTrigger("Born");
            m_grid[(int)randomPosition.x, (int)randomPosition.y] = square.GetComponent<GridCell>();
            // The positions are unique, so Remove drops exactly the one just used.
            cellPositions.Remove(randomPosition);
            yield return null;
        }
        IsInstantiatedGrid = true;
        ResetCellOrdersOnGrid();
    }
}
