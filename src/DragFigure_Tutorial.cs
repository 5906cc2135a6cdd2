/*
 * Tutorial drag: the figure is placed, and the tutorial advanced, only when every highlighted
 * block position matches a cell the tutorial expects.
 */
using UnityEngine;

public class DragFigure_Tutorial : DragFigure
{
    protected override void TryPurFigureOnGrid()
    {
        foreach (var point in GameController.DragFigure.BacklightFigure.GetBlockPositions())
        {
            if (!GameController.instance.Tutorial.CompareCellWithCurrentFigure(point))
            {
                return;
            }
        }
        base.TryPurFigureOnGrid();
        GameController.instance.Tutorial.SetNextStep();
    }
}
