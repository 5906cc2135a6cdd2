/*
 * Turns a pointer drag over empty grid cells into a placement of the current figure. Update marks
 * each empty cell the pointer crosses. After each one it checks that the marked cells still fit
 * some placement of the figure's shapes. When the count reaches the figure's square count, it
 * hands the cells to Grid.PlayerMove. A failed fit restarts the trace from the newest cell, and a
 * completed figure blocks further drawing until the button is released.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawFigure : MonoBehaviour {
	[SerializeField]
	protected LayerMask m_layer;

	private bool m_isFigureWasDrown;
	
	protected List<GridCell> m_drawedCells = new List<GridCell>();

	public int DrawedCellsCount {
		get {
			return m_drawedCells.Count;
		}
	}

	protected virtual void Update () {
		if (Input.GetMouseButtonDown(0)) {
			RaycastHit2D hit;
			// A press that does not land on an empty cell discards the unfinished trace.
			if (!IsHitOnEmptyCell(out hit)) {
				ResetAllDrawedSquares();
			}
		} else if (Input.GetMouseButton(0) && GameController.DragFigure == null && !m_isFigureWasDrown) {
			RaycastHit2D hit;
			if (IsHitOnEmptyCell(out hit)) {
				GridCell newGridCell = hit.collider.GetComponent<GridCell>();
				newGridCell.SetState(GridCellState.Drawed); 
                m_drawedCells.Add(newGridCell);
				// The grid position comes from the cell's world position, so cells must sit at
				// their grid coordinates.
				if (CheckDrawedFigure(newGridCell.transform.position)) {
					if (m_drawedCells.Count == GameController.CurrentFigure.transform.childCount) {
						Grid.instance.PlayerMove(m_drawedCells);
						m_drawedCells.Clear();
						m_isFigureWasDrown = true;
					}
				} else {
					// Restarts the trace with only the newest cell.
					ResetAllDrawedSquares();
					newGridCell.SetState(GridCellState.Drawed);
					m_drawedCells.Add(newGridCell);
				}
			}
		} else if (Input.GetMouseButtonUp(0)) {
			m_isFigureWasDrown = false;
		}	
	}	
	
	/// <summary>
	/// Treats the new cell as point i of shape j, derives the shape's origin from it, and counts
	/// the Drawed cells under that placement. A placement is accepted when that count equals the
	/// number of traced cells, which means every traced cell lies inside it. For example, with two
	/// traced cells of an L shape, any placement covering both counts 2 and returns true.
	/// </summary>
	protected virtual bool CheckDrawedFigure(Vector2 drawedCellPosition) {
		Figure.Shape[] figureShapes = GameController.CurrentFigure.Shapes;
		
		int currFigureSquaresCount = GameController.CurrentFigure.transform.childCount;
		for (int i = 0; i < currFigureSquaresCount; i++) {
			for(int j = 0; j < figureShapes.Length; j++) {
				int checkValue = 0;
				Vector2 startFigurePoint = drawedCellPosition - figureShapes[j].m_points[i];
				
				for (int k = 0; k < figureShapes[j].m_points.Count; k++) {
					Vector2 checkGridPosition = startFigurePoint + figureShapes[j].m_points[k];
					
					if (Grid.InsideBorder(checkGridPosition)) {
						GridCell checkGridCell = Grid.instance.m_grid[(int)checkGridPosition.x, (int)checkGridPosition.y];

						if (checkGridCell != null && checkGridCell.CompareTag("Drawed")) {
							checkValue += 1;
						}
					} else {
						// A point off the grid ends this placement early and leaves its count
						// short.
						break;
					}
				}
				if (checkValue == m_drawedCells.Count) {
					return true;
				}
			}
		}
		return false;
	}
	
	protected virtual bool IsHitOnEmptyCell(out RaycastHit2D hit) {
		Vector2 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// A zero-length ray at the pointer, limited to m_layer, acts as a point query.
		hit = Physics2D.Raycast(worldPosition, Vector2.zero, 0f, m_layer.value);
		
		if (hit.collider != null && hit.collider.CompareTag("Empty"))
			return true;
		
		return false;
	}
	
	public void ResetAllDrawedSquares() {
		for (int i = 0; i < m_drawedCells.Count; i++) {
			m_drawedCells[i].SetState(GridCellState.Empty);
		}
		m_drawedCells.Clear();
	}
}
