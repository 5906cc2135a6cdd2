/*
 * Tracing for a grid where alternate columns use different shape offsets. Update follows the base
 * flow but ignores presses while a figure is dragged, and it works in GridCoordinates.
 * CheckDrawedFigure picks between Shapes[0] and Shapes[1] by column parity. The class keeps its
 * own completion flag, separate from the base one.
 */
using UnityEngine;

public class DrawFigureHexus : DrawFigure {

    private bool m_isFigureWasDrown;
    
    protected override void Update() {
        if (Input.GetMouseButtonDown(0) && GameController.DragFigure == null) {
			RaycastHit2D hit;
			if (!IsHitOnEmptyCell(out hit)) {
                ResetAllDrawedSquares();
            }
        }
        else if (Input.GetMouseButton(0) && GameController.DragFigure == null && !m_isFigureWasDrown) {
            RaycastHit2D hit;
            if (IsHitOnEmptyCell(out hit)) {
                GridCell newGridCell = hit.collider.GetComponent<GridCell>();
                newGridCell.SetState(GridCellState.Drawed);
                m_drawedCells.Add(newGridCell);
                if (CheckDrawedFigure(newGridCell.GridCoordinates)) {
                    if (m_drawedCells.Count == GameController.CurrentFigure.transform.childCount) {
                        Grid.instance.PlayerMove(m_drawedCells);
                        m_drawedCells.Clear();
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

    protected override bool CheckDrawedFigure(Vector2 drawedCellPosition) {
        // An even column anchors with Shapes[1] and an odd one with Shapes[0].
        int shapeIndex = drawedCellPosition.x % 2 == 0 ? 1 : 0;
        Figure.Shape figureShape = GameController.CurrentFigure.Shapes[shapeIndex];

        int currFigureSquaresCount = GameController.CurrentFigure.transform.childCount;
        for (int i = 0; i < currFigureSquaresCount; i++) {
            int checkValue = 0;
			Vector2 startFigurePoint = drawedCellPosition - figureShape.m_points[i];
			// The parity of the derived origin's column picks the shape used to lay out the
			// points, with even giving Shapes[0]. For example, a drawn x of 4 anchors with
			// Shapes[1]; if its point i has x 1, the origin x is 3, so Shapes[1] is checked.
			int checkShapeIndex = startFigurePoint.x % 2 == 0 ? 0 : 1;
			Figure.Shape checkShape = GameController.CurrentFigure.Shapes[checkShapeIndex];

			for (int k = 0; k < checkShape.m_points.Count; k++) {
				Vector2 checkGridPosition = startFigurePoint + checkShape.m_points[k];

				// Unlike the base check, points outside the grid are skipped rather than ending
				// the placement.
				if (Grid.InsideBorder(checkGridPosition)) {
					GridCell checkGridCell = Grid.instance.m_grid[(int)checkGridPosition.x, (int)checkGridPosition.y];

					if (checkGridCell != null && checkGridCell.tag == "Drawed")
						checkValue++;
				}
			}
			if (checkValue == m_drawedCells.Count)
				return true;
            
        }
        return false;
    }
}
