/*
 * Tutorial tap-to-draw. A press on an empty cell that the tutorial expects marks the cell drawn,
 * plays its Draw animation, passes it to GridMonix.PlayerMove and advances the tutorial step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class DrawBlocksMonixTutorial : DrawFigure
{
    private bool m_isGridOutside;
    private GridMonix m_gridMonix;

    private void Start()
    {
        m_gridMonix = (GridMonix)Grid.instance;
    }

    protected override void Update()
    {
        if (Input.GetMouseButtonDown(0) && IsHitOnEmptyCell(out RaycastHit2D hit))
        {
            EventManager.RollbackSaveFiguresEvent.SafeInvoke();
            var cell = hit.collider.GetComponent<GridCell>();
            cell.SetState(GridCellState.Drawed);
            cell.GetComponent<Animator>().SetTrigger("Draw");
            m_drawedCells.Add(cell);
            // The cell is in m_drawedCells only for this call and is removed right after, so the
            // list carries nothing over from this tap.
            m_gridMonix.PlayerMove(m_drawedCells);
            GameController.instance.Tutorial.SetNextStep();
            m_drawedCells.Remove(cell);
        }
    }

    protected override bool IsHitOnEmptyCell(out RaycastHit2D hit)
    {
        Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A distance of 0 turns the raycast into a point test at the pointer.
        hit = Physics2D.Raycast(position, Vector2.zero, 0, m_layer.value);
        var cell = hit.collider != null ? hit.collider.GetComponent<GridCellMonix>() : null;
        if (cell != null && cell.tag == "Empty" && GameController.instance.Tutorial.CompareCellWithCurrentFigure(cell.GridCoordinates))
        {
            return true;
        }

        return false;
    }



}
