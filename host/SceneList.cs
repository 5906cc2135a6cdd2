/*
 * The scenes of the build, as Unity's build settings list them: the boot scene DownloadBalance at
 * index 0, the game scenes at their game's id (1 to 6, GameName = Game.id), and MainMenu after
 * them, loaded by name. A game scene is registered here once its builder exists. Also the prefabs
 * that code loads from Resources by path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Host.Scenes;

namespace Host
{
    public static class SceneList
    {
        public const int MainMenuIndex = 7;

        static bool s_registered;

        public static void Register()
        {
            if (s_registered)
            {
                return;
            }
            s_registered = true;

            SceneManager.RegisterScene(BootScene.Name, 0, BootScene.Build);
            SceneManager.RegisterScene(MainMenuScene.Name, MainMenuIndex, MainMenuScene.Build);
            SceneManager.RegisterScene(QuadrisScene.Name, (int)GameName.Quadris, QuadrisScene.Build);
            SceneManager.RegisterScene(PentasScene.Name, (int)GameName.Pentas, PentasScene.Build);
            SceneManager.RegisterScene(HexusScene.Name, (int)GameName.Hexus, HexusScene.Build);
            SceneManager.RegisterScene(PentaminoScene.Name, (int)GameName.Pentamino, PentaminoScene.Build);
            SceneManager.RegisterScene(QuadrominoScene.Name, (int)GameName.Quadromino, QuadrominoScene.Build);
            SceneManager.RegisterScene(MonixScene.Name, (int)GameName.Monix, MonixScene.Build);

            Resources.RegisterPrefab("prefabs/AudioController", Prefabs.AudioController());
        }
    }
}
