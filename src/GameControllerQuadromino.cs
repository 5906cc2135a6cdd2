using UnityEngine;

public class GameControllerQuadromino : GameController
{
    public GameControllerQuadromino() { }

    protected override void InitFeatures()
    {
        NextFigureAvailable = Features.ContainsKey("NextFigure") ? Features["NextFigure"].IsOpen : true;
        HoldZoneAvailable = Features.ContainsKey("HoldZone") ? Features["HoldZone"].IsOpen : true;
        MaxCombo = Features.ContainsKey("Combo") && Features["Combo"].IsOpen ? Features["Combo"].CurrentValue : 1;
        MaxDropRowsBonus = Features.ContainsKey("RowsDropBonus") && Features["RowsDropBonus"].IsOpen ? Features["RowsDropBonus"].CurrentValue : 0;
        SingleBlockSpawnChance = Features.ContainsKey("SingleBlock") && Features["SingleBlock"].IsOpen ? Features["SingleBlock"].CurrentValue : 0;
        SkipFigureQuantity = Features.ContainsKey("SkipFigure") && Features["SkipFigure"].IsOpen ? Features["SkipFigure"].CurrentValue : 0;
        RollBackQuantity = Features.ContainsKey("RollBack") && Features["RollBack"].IsOpen ? Features["RollBack"].CurrentValue : 0;
    }

    protected override bool GetGameOverState()
    {
        Debug.Log("HoldZone: " + HoldZoneAvailable);
        Debug.Log("CurrentFigure: " + GameController.СurrentFigure);
        Debug.Log("SecondFigure: " + GameController.SecondFigure);

        if (HoldZoneAvailable)
        {
            if (GameController.СurrentFigure == null || GameController.SecondFigure == null || GameController.СurrentFigure == GameController.SecondFigure)
            {
                return false;
            }

            if (GameController.СurrentFigure.GetAvaliablePlaceOnGrid().Count < GameController.СurrentFigure.transform.childCount &&
                GameController.SecondFigure.GetAvaliablePlaceOnGrid().Count < GameController.SecondFigure.transform.childCount)
            {
                return true;
            }
        }
        else
        {

            if (GameController.СurrentFigure == null)
            {
                return false;
            }

            if (GameController.СurrentFigure.GetAvaliablePlaceOnGrid().Count < GameController.СurrentFigure.transform.childCount)
            {
                return true;
            }
        }

        return false;
    }
}
