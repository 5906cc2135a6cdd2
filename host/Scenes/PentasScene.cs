/*
 * Pentas (game 2): an 8x10 board whose full rows clear while the rows above slide down; the
 * five-block figures of PentasFigureHolder, drawn cell by cell on empty cells in any of their
 * rotations; the tutorial's three figures (L, I, L) in its order.
 */
using UnityEngine;

namespace Host.Scenes
{
    public static class PentasScene
    {
        public const string Name = "Pentas";

        public static void Build()
        {
            GameObject singleBlock;
            var figures = Figures("FigurePentas", out singleBlock);
            GameScene.Build(new GameScene.Mode
            {
                Game = GameName.Pentas,
                Columns = 8,
                Rows = 10,
                Controller = typeof(GameController_Pentas),
                Grid = typeof(GridQuadris),
                Spawner = typeof(FigureSpawnerPentas),
                Tutorial = typeof(GameTutorialPentas),
                Cell = GamePrefabs.Cell(typeof(GridCell)),
                Figures = figures,
                SingleBlock = singleBlock,
                TutorialFigures = new[] { "FigurePentas_L", "FigurePentas_I", "FigurePentas_L" },
                Input = typeof(DrawFigure),
                TutorialInput = typeof(DrawFigure_Tutorial),
                SetInput = GameScene.SetDrawInput,
                Scenario = TutorialScenario.PentasTutorial,
                TutorialEndStep = 4,
                RollBack = typeof(RollBackDrawFigure),
            });
        }

        /// <summary>The figures of PentasFigureHolder (prefix + "_F" ...), each shown in its first rotation.</summary>
        public static GameObject[] Figures(string prefix, out GameObject singleBlock)
        {
            return GamePrefabs.ShapeFigures<FigurePentas, PentasShape>(prefix, shape => PentasFigureHolder.GetFigureShapes(shape)[0].m_points,
                (f, shape) => f.m_shapeType = shape, out singleBlock);
        }
    }
}
