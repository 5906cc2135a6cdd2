/*
 * Monix (game 4): a 5x7 board of empty cells; one coloured block at a time, dropped on an empty cell
 * by a tap. Three of a kind in a row or column (the multi-colour block matches any) fill, full rows
 * clear and new rows come down. The blocks: four colours and the multi-colour one, each a single
 * sprite on the block itself, whose "BornNext"/"BornCurrent" clip ends with the SetBorn event; the
 * multi-colour block is also the SingleBlock feature's block (every Monix block is a single one).
 * The tutorial's nine blocks in the order it plays them: the spawner hands the first one to the next
 * zone and the second to the current one. The undo feature's RollBackMonix keeps the board's copy.
 * On the screen a drawn cell shows its block's letter (r, g, b, y; * for the multi-colour one).
 */
using UnityEngine;

namespace Host.Scenes
{
    public static class MonixScene
    {
        public const string Name = "Monix";

        /// <summary>The length of the blocks' "Born" clips, whose end calls Block_Monix.SetBorn.</summary>
        const float BornSeconds = 0.25f;

        static readonly string[] s_colours = { "Red", "Green", "Blue", "Yellow" };

        public static void Build()
        {
            var blocks = new GameObject[s_colours.Length];
            for (int i = 0; i < blocks.Length; i++)
            {
                blocks[i] = Block(s_colours[i], char.ToLowerInvariant(s_colours[i][0]));
            }
            var multi = Block("Multi", '*');

            GameScene.Build(new GameScene.Mode
            {
                Game = GameName.Monix,
                Columns = 5,
                Rows = 7,
                Controller = typeof(GameControllerMonix),
                Grid = typeof(GridMonix),
                Spawner = typeof(BlockSpawnerMonix),
                Tutorial = typeof(GameTutorialMonix),
                Cell = GamePrefabs.Cell(typeof(GridCellMonix)),
                Figures = blocks,
                SingleBlock = multi,
                // Played as red, green, blue three times: columns 0 and 1 fill, then row 3 clears.
                TutorialFigures = new[] { "MonixBlock_Green", "MonixBlock_Red", "MonixBlock_Blue", "MonixBlock_Red",
                    "MonixBlock_Green", "MonixBlock_Blue", "MonixBlock_Red", "MonixBlock_Green", "MonixBlock_Blue" },
                Input = typeof(DrawBlocks_Monix),
                TutorialInput = typeof(DrawBlocksMonixTutorial),
                SetInput = GameScene.SetDrawInput,
                SetSpawner = spawner => Scenes.Build.Set(spawner, "m_blockMulti", multi),
                Scenario = TutorialScenario.MonixTutorial,
                TutorialEndStep = 10,
                RollBack = typeof(RollBackMonix),
            });
        }

        /// <summary>A block of one colour: its sprite on itself, a collider (a tap on it swaps it with the
        /// hold zone), and the Animator whose "Born" clips end with SetBorn.</summary>
        static GameObject Block(string colour, char letter)
        {
            var prefab = GamePrefabs.Once("MonixBlock_" + colour, () =>
            {
                var made = Scenes.Build.Prefab("MonixBlock_" + colour);
                made.layer = GamePrefabs.FigureLayer;
                var sprite = Resources.Load<Sprite>("monix/block_" + colour.ToLowerInvariant());
                made.AddComponent<SpriteRenderer>().sprite = sprite;
                made.AddComponent<BoxCollider2D>();
                var block = made.AddComponent<Block_Monix>();
                var animator = made.AddComponent<Animator>();
                animator.AddClipEvent("BornNext", "SetBorn", BornSeconds);
                animator.AddClipEvent("BornCurrent", "SetBorn", BornSeconds);
                Scenes.Build.Set(block, "m_sprite1", sprite);
                Scenes.Build.Set(block, "m_currentFigureScaleFactor", 0.8f);
                Scenes.Build.Set(block, "m_nextFigureScaleFactor", 0.5f);
                Scenes.Build.Set(block, "m_holdFigureScaleFactor", 0.5f);
                SceneFiller.Fill(made);
                return made;
            });
            Host.Screen.SpriteChars[prefab.GetComponent<SpriteRenderer>().sprite] = letter;
            return prefab;
        }
    }
}
