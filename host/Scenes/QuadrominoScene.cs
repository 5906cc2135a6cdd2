/*
 * Quadromino (game 6): a square 8x8 board whose full rows and full columns clear in place; the
 * Quadris figures (named "FigureQuadromino_..." as the tutorial knows them), dragged on to the
 * board; the tutorial's four figures in its order.
 */
using UnityEngine;

namespace Host.Scenes
{
    public static class QuadrominoScene
    {
        public const string Name = "Quadromino";

        public static void Build()
        {
            GameObject singleBlock;
            var figures = GamePrefabs.QuadrisFigures("FigureQuadromino", out singleBlock);
            GameScene.Build(new GameScene.Mode
            {
                Game = GameName.Quadromino,
                Columns = 8,
                Rows = 8,
                Controller = typeof(GameControllerQuadromino),
                Grid = typeof(GridQuadromino),
                Spawner = typeof(FigureSpawnerQuadris),
                Tutorial = typeof(GameTutorialQuadromino),
                Cell = GamePrefabs.Cell(typeof(GridCellQuadromino)),
                Figures = figures,
                SingleBlock = singleBlock,
                TutorialFigures = new[] { "FigureQuadromino_J_180", "FigureQuadromino_I_90", "FigureQuadromino_I_0", "FigureQuadromino_I_90" },
                Input = typeof(DragFigure),
                TutorialInput = typeof(DragFigure_Tutorial),
                SetInput = GameScene.SetDragInput,
                Scenario = TutorialScenario.QuadrominoTutorial,
                TutorialEndStep = 5,
                RollBack = typeof(RollBackMonix),
            });
        }
    }
}
