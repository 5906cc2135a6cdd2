/*
 * Controller variant that turns feature flags into gameplay settings and reports game over when
 * the current figure, and also the held one when the hold zone is on, no longer has enough free
 * grid places.
 */
using UnityEngine;

public class GameController_Pentas : GameController
{

    protected override void InitFeatures()
    {
        // A missing NextFigure or HoldZone entry counts as available; the numeric settings below
        // fall back to 1 for Combo and 0 for the rest when the feature is missing or closed.
        NextFigureAvailable = Features.ContainsKey("NextFigure") ? Features["NextFigure"].IsOpen : true;
        HoldZoneAvailable = Features.ContainsKey("HoldZone") ? Features["HoldZone"].IsOpen : true;
        MaxCombo = Features.ContainsKey("Combo") && Features["Combo"].IsOpen ? Features["Combo"].CurrentValue : 1;
        MaxDropRowsBonus = Features.ContainsKey("RowsDropBonus") && Features["RowsDropBonus"].IsOpen ? Features["RowsDropBonus"].CurrentValue : 0;
        SingleBlockSpawnChance = Features.ContainsKey("SingleBlock") && Features["SingleBlock"].IsOpen ? Features["SingleBlock"].CurrentValue : 0;
        SkipFigureQuantity = Features.ContainsKey("SkipFigure") && Features["SkipFigure"].IsOpen ? Features["SkipFigure"].CurrentValue : 0;
        RollBackQuantity = Features.ContainsKey("RollBack") && Features["RollBack"].IsOpen ? Features["RollBack"].CurrentValue : 0;
        GoldFigureSpawnChance = Features.ContainsKey("GoldFigure") && Features["GoldFigure"].IsOpen ? Features["GoldFigure"].CurrentValue : 0;
    }

    protected override bool GetGameOverState()
    {
        if (HoldZoneAvailable)
        {
            // With no pair yet, or both slots holding the same figure, the check reports no game
            // over.
            if (CurrentFigure == null || SecondFigure == null || CurrentFigure == SecondFigure)
            {
                return false;
            }

            // A figure counts as stuck when fewer free places are found than it has child blocks,
            // e.g. 4 places for a five-block figure; with the hold zone, game over needs both
            // figures stuck.
            if (CurrentFigure.GetAvaliablePlaceOnGrid().Count < CurrentFigure.transform.childCount &&
                SecondFigure.GetAvaliablePlaceOnGrid().Count < SecondFigure.transform.childCount)
            {
                return true;
            }
        }
        else
        {
            if (CurrentFigure == null)
            {
                return false;
            }
            if (CurrentFigure.GetAvaliablePlaceOnGrid().Count < CurrentFigure.transform.childCount)
            {
                return true;
            }
        }

        return false;
    }
}
