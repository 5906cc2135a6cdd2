/*
 * Hexus (game 3): a hex board of 9 columns by 8 rows, the odd columns half a cell lower (cell
 * (x, y) at world (x, y), or (x, y - 0.5) for odd x), whose full straight or zig-zag lines clear
 * while the columns drop; the four-cell figures of HexusFigureHolder, drawn cell by cell, each shown
 * as it lies from an even column; the tutorial's three figures in its order (the cells of its
 * second step, which it calls "FigureHexus_S_45", are those of HexusShape.Figure_S_45_mirror).
 */
using UnityEngine;

namespace Host.Scenes
{
    public static class HexusScene
    {
        public const string Name = "Hexus";

        /// <summary>How much lower the odd columns lie.</summary>
        const float OddColumnDrop = 0.5f;

        public static void Build()
        {
            GameObject singleBlock;
            var figures = GamePrefabs.ShapeFigures<FigureHexus, HexusShape>("FigureHexus", Blocks,
                (f, shape) => f.m_shapeType = shape, out singleBlock);
            GameScene.Build(new GameScene.Mode
            {
                Game = GameName.Hexus,
                Columns = 9,
                Rows = 8,
                Controller = typeof(GameControllerHexus),
                Grid = typeof(GridHexus),
                Spawner = typeof(FigureSpawnerPentas),
                Tutorial = typeof(GameTutorialHexus),
                Cell = GamePrefabs.Cell(typeof(GridCell)),
                Figures = figures,
                SingleBlock = singleBlock,
                TutorialFigures = new[] { "FigureHexus_P_60", "FigureHexus_S_45_mirror", "FigureHexus_P_0_mirror" },
                Input = typeof(DrawFigureHexus),
                TutorialInput = typeof(DrawFigure_Tutorial),
                SetInput = GameScene.SetDrawInput,
                SetGrid = grid =>
                {
                    Scenes.Build.Set(grid, "m_xDelta", 1f);
                    Scenes.Build.Set(grid, "m_yDelta", OddColumnDrop);
                },
                Scenario = TutorialScenario.HexusTutorial,
                TutorialEndStep = 4,
                RollBack = typeof(RollBackDrawFigure),
            });
        }

        /// <summary>The blocks of the shape from an even column (Shapes[0]), where the board has them.</summary>
        static Vector2[] Blocks(HexusShape shape)
        {
            var points = HexusFigureHolder.GetFigureShapes(shape)[0].m_points;
            var blocks = new Vector2[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                blocks[i] = new Vector2(points[i].x, points[i].y - ((int)points[i].x % 2 != 0 ? OddColumnDrop : 0f));
            }
            return blocks;
        }
    }
}
