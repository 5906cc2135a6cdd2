/*
 * Tracing for the tutorial. Only cells the tutorial accepts for the current figure can be marked,
 * a completed figure advances the tutorial step, and a press does not reset the trace.
 */
using UnityEngine;

public class DrawFigure_Tutorial : DrawFigure {
	
	private bool m_isFigureWasDrown;

	protected override void Update() {
		if (Input.GetMouseButton(0) && GameController.DragFigure == null && !m_isFigureWasDrown) {
			RaycastHit2D hit;
			if (IsHitOnEmptyCell(out hit)) {
				GridCell newGridCell = hit.collider.GetComponent<GridCell>();
				
				// A rejected cell is ignored and the existing trace is left as it is.
				if (!GameController.instance.Tutorial.CompareCellWithCurrentFigure(newGridCell.GridCoordinates)) {
					return;
				}

				newGridCell.SetState(GridCellState.Drawed); 				
				m_drawedCells.Add(newGridCell);

                if (CheckDrawedFigure(newGridCell.GridCoordinates)) {
                    if (m_drawedCells.Count == GameController.CurrentFigure.transform.childCount) {
						Grid.instance.PlayerMove(m_drawedCells);
						m_drawedCells.Clear();
						// Advances the step only after PlayerMove has taken the cells.
						GameController.instance.Tutorial.SetNextStep();
                        m_isFigureWasDrown = true;
                    }
                } else {
					ResetAllDrawedSquares();
					newGridCell.SetState(GridCellState.Drawed);
					m_drawedCells.Add(newGridCell);
				}
			}
		} else if (Input.GetMouseButtonUp(0)) {
			m_isFigureWasDrown = false;
		}	
	}
}
