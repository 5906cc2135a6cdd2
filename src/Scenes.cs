/*
 * The scenes loaded by name. The games' scenes are loaded by build index instead (GameName).
 */
public enum Scenes
{
    DownloadBalance,
    MainMenu
}
