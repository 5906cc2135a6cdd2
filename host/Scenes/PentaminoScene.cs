/*
 * Pentamino (game 5): a square 8x8 board whose full rows and full columns clear in place (its
 * tutorial ends clearing row 3 and column 3 at once); the Pentas figures, named
 * "FigurePentamino_..." as the tutorial knows them, drawn cell by cell; the tutorial's four
 * figures (Y, V, V, I) in its order.
 */
using UnityEngine;

namespace Host.Scenes
{
    public static class PentaminoScene
    {
        public const string Name = "Pentamino";

        public static void Build()
        {
            GameObject singleBlock;
            var figures = PentasScene.Figures("FigurePentamino", out singleBlock);
            GameScene.Build(new GameScene.Mode
            {
                Game = GameName.Pentamino,
                Columns = 8,
                Rows = 8,
                Controller = typeof(GameControllerPentamino),
                Grid = typeof(GridQuadromino),
                Spawner = typeof(FigureSpawnerPentas),
                Tutorial = typeof(GameTutorialPentamino),
                Cell = GamePrefabs.Cell(typeof(GridCellQuadromino)),
                Figures = figures,
                SingleBlock = singleBlock,
                TutorialFigures = new[] { "FigurePentamino_Y", "FigurePentamino_V", "FigurePentamino_V", "FigurePentamino_I" },
                Input = typeof(DrawFigure),
                TutorialInput = typeof(DrawFigure_Tutorial),
                SetInput = GameScene.SetDrawInput,
                Scenario = TutorialScenario.PentaminoTutorial,
                TutorialEndStep = 5,
                RollBack = typeof(RollBackDrawFigure),
            });
        }
    }
}
