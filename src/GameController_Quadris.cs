/*
 * Quadris controller whose feature setup matches the quadromino one: NextFigure and HoldZone
 * default to available, Combo defaults to 1, and the other valued features default to 0 unless
 * present and open. GetGameOverState reads the current and second figures once into locals. It
 * reports game over only when every piece that counts has fewer available grid places than child
 * blocks.
 */
using UnityEngine;

public class GameController_Quadris : GameController
{
    public GameController_Quadris() { }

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
        var current = GameController.CurrentFigure;
        var second = GameController.SecondFigure;

        if (HoldZoneAvailable)
        {
            // Returns false when either piece is missing or both are the same object, so a single
            // piece is never counted twice.
            if (current == null || second == null || current == second)
            {
                return false;
            }

            int currentPlaces = current.GetAvaliablePlaceOnGrid().Count;
            int secondPlaces = second.GetAvaliablePlaceOnGrid().Count;

            // Both pieces must fail with a hold zone; for example, counts of 2 and 3 against four
            // blocks each end the game.
            if (currentPlaces < current.transform.childCount && secondPlaces < second.transform.childCount)
            {
                return true;
            }
        }
        else
        {
            if (current == null)
            {
                return false;
            }

            int currentPlaces = current.GetAvaliablePlaceOnGrid().Count;

            // Without a hold zone, only the current piece decides.
            if (currentPlaces < current.transform.childCount)
            {
                return true;
            }
        }

        return false;
    }
}
