/*
 * Quadris (game 1): an 8x10 board whose full rows clear while the rows above slide down; four-block
 * figures of every rotation, dragged on to the board; the tutorial's three figures in its order.
 */
using UnityEngine;

namespace Host.Scenes
{
    public static class QuadrisScene
    {
        public const string Name = "Quadris";

        public static void Build()
        {
            GameObject singleBlock;
            var figures = GamePrefabs.QuadrisFigures("Figure", out singleBlock);
            GameScene.Build(new GameScene.Mode
            {
                Game = GameName.Quadris,
                Columns = 8,
                Rows = 10,
                Controller = typeof(GameController_Quadris),
                Grid = typeof(GridQuadris),
                Spawner = typeof(FigureSpawnerQuadris),
                Tutorial = typeof(GameTutorialQuadris),
                Cell = GamePrefabs.Cell(typeof(GridCell)),
                Figures = figures,
                SingleBlock = singleBlock,
                TutorialFigures = new[] { "Figure_J_180", "Figure_I_90", "Figure_L_180" },
                Input = typeof(DragFigure),
                TutorialInput = typeof(DragFigure_Tutorial),
                SetInput = GameScene.SetDragInput,
                Scenario = TutorialScenario.QuadisTutorial,
                TutorialEndStep = 4,
                RollBack = typeof(RollBackMonix),
            });
        }
    }
}
