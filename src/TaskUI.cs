/*
 * Shows one task as a menu card. Init fills the background, close button, icon, names, rewards and
 * difficulty stars from the task's gameID and level. It shows the clock only for timed tasks and
 * the progress bar only for cumulative ones. Play hands the task to the TaskObject singleton,
 * raises the start event and loads that game's scene. Remove opens the RemoveTask dialog for this
 * card.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[SelectionBase]
public class TaskUI : SliderElemet
{
	[SerializeField] protected Text m_gameName;
	[SerializeField] protected Text m_taskDescription;
	[SerializeField] protected Image m_gameIcon;
	[SerializeField] GameObject m_clock;
	[Header("Buttons")]
	[SerializeField] protected Button m_removeTaskBtn;
	[SerializeField] protected Button m_playBtn;
	[Header("Awards")]
	[SerializeField] protected Text m_awardGold;
	[SerializeField] protected Text m_awardXP;
	[Header("Task Difficulty")]
	[SerializeField] protected Image[] m_difficultyElements;
	[SerializeField, Header("Progress:")] private Slider m_progressSlider;
	[SerializeField] private Text m_progressText;

	public Task MyTask { get; protected set; }

	public void Init(Task _task)
	{
		MyTask = _task;

		// The play button starts shaking after a random delay between 0.1 and 1.
		this.Invoke(ShakePlayBtn, UnityEngine.Random.Range(0.1f, 1f));

		GetComponent<Image>().sprite = ResourcesLoader.GetTaskBackgroundSprite(MyTask.gameID);
		m_removeTaskBtn.GetComponent<Image>().sprite = ResourcesLoader.GetCloseTaskBtnSprite(MyTask.gameID);
		m_gameIcon.sprite = ResourcesLoader.GetGameIconSprite(_task.gameID);

		// The localization key is the GameName enum name in lower case plus "_name".
		m_gameName.SetText(Localization.Get(((GameName)_task.gameID).ToString().ToLower() + "_name"));
		m_taskDescription.SetText(_task.GetNameTranslate());
		m_awardGold.SetText(_task.AwardGold);
		m_awardXP.SetText(_task.AwardXP);

		SetStarsColor(MyTask.gameID);
		SetDifficultyLevel(MyTask.taskLevel);

		// Only tasks with a positive timer show the clock.
		m_clock.SetActive(_task.timer > 0);

		// Only IsTotal tasks show the slider and percentage.
		m_progressSlider.gameObject.SetActive(_task.IsTotal);
		if (_task.IsTotal)
		{
			m_progressSlider.maxValue = _task.TaskValue;
			m_progressSlider.value = _task.GetProgress();
			// Progress 3 of 8 gives 0.375 × 100 = 37.5, and the int cast truncates it to "37%".
			// The Slider clamps its value to maxValue, so progress beyond the goal shows 100%.
			m_progressText.SetText((int)((m_progressSlider.value / m_progressSlider.maxValue) * 100) + "%");
		}
	}

	private void SetDifficultyLevel(int hardLvl)
	{
		// With hardLvl 2 and five elements, only the first two have their child (the filled star)
		// active.
		for (int i = 0; i < m_difficultyElements.Length; i++)
			m_difficultyElements[i].transform.GetChild(0).gameObject.SetActive(i < hardLvl);
	}

	private void SetStarsColor(int gameId)
	{
		Sprite spirte = ResourcesLoader.GetSprite("tasks/star_unactive_", gameId);
		foreach (var item in m_difficultyElements)
			item.sprite = spirte;
	}

	public void OnPlayBtnDown()
	{
		// The task is stored on TaskObject before the start event fires and the scene loads, so
		// the loaded game can find it.
		SingletonGameObject<TaskObject>.Instance.InitTask(MyTask, null);
		EventManager.StartTaskEvent.SafeInvoke(MyTask);
		SceneLoader.LoadScene(MyTask.gameID);
	}

	public void OnRemoveTaskBtnDown()
	{
		MainMenuDialogs.instance.RemoveTask.OpenDlg(this);
	}

	void ShakePlayBtn() => m_playBtn.GetComponent<Animator>().SetBool("Shake", true);
}
