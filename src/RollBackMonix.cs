/*
 * Snapshots and restores every cell's state and sprite in the rollback arrays, which must cover
 * the grid's columns by rows.
 */
using UnityEngine;

public class RollBackMonix : RollBack {
	protected override void ResetGrid() {
		for (int i = 0; i < Grid.instance.m_columns; i++) {
			for (int j = 0; j < Grid.instance.m_rows; j++) {
				Grid.instance.m_grid[i,j].SetState(m_gridCellStates[i,j]);
				// The sprite is restored after the state, so the saved sprite stays even if
				// applying the state changes it.
				Grid.instance.m_grid[i,j].MySprite = m_gridCellSprites[i,j];
			}
		}
	}
	
	protected override void SaveGrid() {
		for (int i = 0; i < Grid.instance.m_columns; i++) {
			for (int j = 0; j < Grid.instance.m_rows; j++) {
				m_gridCellStates[i,j] = Grid.instance.m_grid[i,j].State;
				m_gridCellSprites[i,j] = Grid.instance.m_grid[i,j].MySprite;
			}
		}
	}		
}
