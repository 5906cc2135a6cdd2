/*
 * Tap-to-draw input for the Monix grid. Each press that IsHitOnEmptyCell accepts marks the cell
 * drawn, animates it and submits it as a move to GridMonix.PlayerMove.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class DrawBlocks_Monix : DrawFigure
{
    private bool m_isGridOutside;
    private GridMonix m_gridMonix;

    private void Start()
    {
        m_gridMonix = (GridMonix)Grid.instance;
    }

    protected override void Update()
    {
        if(Input.GetMouseButtonDown(0) && IsHitOnEmptyCell(out RaycastHit2D hit))
        {
            EventManager.RollbackSaveFiguresEvent.SafeInvoke();
            var cell = hit.collider.GetComponent<GridCell>();
            cell.SetState(GridCellState.Drawed);
            cell.GetComponent<Animator>().SetTrigger("Draw");
            m_drawedCells.Add(cell);
            m_gridMonix.PlayerMove(m_drawedCells);
            // Removed straight after the move, so this tap's cell does not stay in the shared
            // list.
            m_drawedCells.Remove(cell);
        }
    }



}
