/*
 * Keeps the task being played, and the pack it came from, across scene loads. InitTask stores
 * them, loading the scene whose build index equals the task's gameID starts execution, and
 * returning to the main menu stops execution and clears both.
 */
using UnityEngine.SceneManagement;

public class TaskObject : SingletonGameObject<TaskObject>
{
    public Task MyTask { get; private set; }
    public TaskPack MyTaskPack { get; private set; }
    public bool IsComplete { get { return MyTask != null ? MyTask.IsComplete : false; } }

    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneWasLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneWasLoaded;
    }

    private void OnSceneWasLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        if (MyTask == null) return;

        if (scene.name == Scenes.MainMenu.ToString())
        {
            MyTask.StopExecution();
            MyTask = null;
            MyTaskPack = null;
        }
        else if (scene.buildIndex == MyTask.gameID)
        {
            MyTask.StartExecution();
        }
    }

    public void InitTask(Task task = null, TaskPack taskPack = null)
    {
        MyTask = task;
        MyTaskPack = taskPack;
    }

    /// <summary>
    /// Completes the task, then restarts the pack's cooldown. Each step is skipped when its
    /// reference is null.
    /// </summary>
    public void CompleteTask()
    {
        if (MyTask != null) MyTask.Complete();
        if (MyTaskPack != null) MyTaskPack.RestartTimer();
    }
}
