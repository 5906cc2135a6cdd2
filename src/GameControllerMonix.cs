/*
 * Game rules for Monix. InitFeatures turns the feature table into settings, including the multi
 * block chance that BlockSpawnerMonix rolls against and the match bonus cap used in scoring. After
 * a move, the end check waits and then either completes the task or ends the game when no
 * Empty-tagged object remains. CalculateScore combines row points and matched-block points with
 * the combo multiplier.
 */
using System.Collections;
using UnityEngine;

public class GameControllerMonix : GameController {
    public int MultiColorBlock {
        get;
        private set;
    }

    public int MatchBonus {
        get;
        private set;
    }

    protected override void InitFeatures() {
        // Missing availability features default to available. Numeric features must be present and
        // open; otherwise combo falls back to 1 and the rest fall back to 0.
        NextFigureAvailable = Features.ContainsKey("NextFigure") ? Features["NextFigure"].IsOpen : true;
        HoldZoneAvailable = Features.ContainsKey("HoldZone") ? Features["HoldZone"].IsOpen : true;
        MaxCombo = Features.ContainsKey("Combo") && Features["Combo"].IsOpen ?
                                                                        Features["Combo"].CurrentValue :
                                                                        1;
        MaxDropRowsBonus = Features.ContainsKey("RowsDropBonus") && Features["RowsDropBonus"].IsOpen ?
                                                                        Features["RowsDropBonus"].CurrentValue :
                                                                        0;
        SingleBlockSpawnChance = Features.ContainsKey("SingleBlock") && Features["SingleBlock"].IsOpen ?
                                                                        Features["SingleBlock"].CurrentValue :
                                                                        0;
        SkipFigureQuantity = Features.ContainsKey("SkipFigure") && Features["SkipFigure"].IsOpen ?
                                                                        Features["SkipFigure"].CurrentValue :
                                                                        0;
        RollBackQuantity = Features.ContainsKey("RollBack") && Features["RollBack"].IsOpen ?
                                                                        Features["RollBack"].CurrentValue :
                                                                        0;
		// A percentage chance, compared with a roll of 0 to 99 in BlockSpawnerMonix.
		MultiColorBlock = Features.ContainsKey("MultiColor") && Features["MultiColor"].IsOpen ?
                                                                        Features["MultiColor"].CurrentValue :
                                                                        0;
		MatchBonus = Features.ContainsKey("MatchBonus") && Features["MatchBonus"].IsOpen ?
                                                                        Features["MatchBonus"].CurrentValue :
                                                                        0;
    }

    protected override IEnumerator CheckEndOfGameCoroutine() {
        // Waits half a second, then waits for any pause to end, before judging the board.
        yield return new WaitForSeconds(0.5f);
		while(IsPause) {
			yield return null;
		}

        // A completed task is handled before the board check. GameOverOrWin gets false here and
        // true for a full board.
        if (SingletonGameObject<TaskObject>.Instance.IsComplete) {
            SingletonGameObject<TaskObject>.Instance.CompleteTask();
			GameOverOrWin(false);
        } else if (GetGameOverState()) {
            GameOverOrWin(true);
        }
    }

    protected override bool GetGameOverState() {
        // FindGameObjectsWithTag only finds active objects, and it counts any in the scene, not
        // only grid cells.
        if (GameObject.FindGameObjectsWithTag("Empty").Length == 0) {
            return true;
        }
        return false;
    }

	public int CalculateScore(int rowsCount, int combo, int matchetBlocks) {
		// Only the per-move minimum escapes the combo multiplier. For example, with combo 2, both
		// row terms 0 and 3 matched blocks under MatchBonus 0, the result is MinScoreByMove + 6.
		return MinScoreByMove + (GetScorePerRows(rowsCount) + GetBonusScorePerRows(rowsCount) + GetBonusScorePerMathcedBlocks(matchetBlocks)) * combo;
	}

	private int GetBonusScorePerMathcedBlocks(int matchedBlocksCount) {
		// A MatchBonus of 0 scores one point per matched block. Otherwise the count is capped at
		// MatchBonus and scored as 1+2+…+n. With MatchBonus 4, 3 blocks give 6, and 6 blocks are
		// capped to 4 and give 10.
		if (MatchBonus == 0) {
			return matchedBlocksCount;
		}
		int result = 0;
		if (matchedBlocksCount > MatchBonus) {
			matchedBlocksCount = MatchBonus;
		}

		for (int i = 1; i <= matchedBlocksCount; i++) {
			result += i;
		}

		return result;
	}
}
