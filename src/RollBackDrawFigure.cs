/*
 * Undo of the games drawn cell by cell. Their grids copy the board once the drawn cells are Drawed,
 * so the copy keeps a Drawed cell as the empty cell it was before the drawing.
 */
public class RollBackDrawFigure : RollBackMonix {
	protected override void SaveGrid() {
		base.SaveGrid();
		for (int i = 0; i < Grid.instance.m_columns; i++) {
			for (int j = 0; j < Grid.instance.m_rows; j++) {
				if (m_gridCellStates[i,j] == GridCellState.Drawed) {
					m_gridCellStates[i,j] = GridCellState.Empty;
					m_gridCellSprites[i,j] = Grid.instance.m_grid[i,j].m_emptyState;
				}
			}
		}
	}
}
