/*
 * Starts asynchronous scene loads by name or build index, opening the shared loading screen first
 * when one exists. RestartScene reloads the active scene by name, and LoadMainMenu also records
 * which tab the menu opens on.
 */
using UnityEngine.SceneManagement;

public class SceneLoader {
    public static void LoadScene(string sceneName) {

        SetActiveLoadScreen(true);
        SceneManager.LoadSceneAsync(sceneName);
    }

    public static void LoadScene(int sceneIndex) {
        SetActiveLoadScreen(true);
        SceneManager.LoadSceneAsync(sceneIndex);
    }

    public static void RestartScene()
    {
        LoadScene(SceneManager.GetActiveScene().name);
    }

    public static void LoadMainMenu(int startTabIndex = 2)
    {
        LoadScene("MainMenu");
        Initializer.FirstOpenedTabIndex = startTabIndex;
    }

    public static Scene GetActiveScene() {
        return SceneManager.GetActiveScene();
    }

    private static void SetActiveLoadScreen(bool state) {

        // With no loading screen instance, scenes still load, just with nothing shown over them.
        if (LoadingScreen.instance != null) {

            if (state)
                LoadingScreen.instance.OpenScreen();
            else
                LoadingScreen.instance.CloseScreen();
        }
    }
};
