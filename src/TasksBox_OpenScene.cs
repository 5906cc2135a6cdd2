/*
 * Plays the reveal of new tasks. StartScene, called from the new-tasks event or with a pack,
 * closes dialogs, locks tab sliding and input, shows the ground and spawns the box. When the box
 * lands, the first card flies out. Each click sends the current card away, then either shakes the
 * box and spawns the next card or sends the box off and ends the scene. m_tasks is used up from
 * the front, and m_currTask is non-null only while a card waits for a click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TasksBox_OpenScene : MonoBehaviour
{
	public static TasksBox_OpenScene instance;
	public bool IsOpen { get; private set; }

	[SerializeField] private GameObject m_backgound;
	[SerializeField] private GameObject m_ground;
	[SerializeField, Header("Prefabs:")] private GameObject m_boxPrefab;
	[SerializeField] private GameObject m_taskPrefab;
	[SerializeField, Header("Start Points:")] private Transform m_startBoxPosition;
	[SerializeField] private Transform m_startTaskPosition;

	[SerializeField, Header("Texts:")] private Text m_title;
	[SerializeField] private Text m_tasksCounter;

	private TaskPack m_pack;
	private TaskFromBox m_currTask;
	private TasksBox m_box;

	private List<Task> m_tasks;
	private int m_maxTasks;
	private int m_currTaskNumber;

	void Awake()
	{
		// Only the first instance is kept, and later copies destroy their own GameObject.
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(gameObject);
	}

	void OnEnable()
	{
		EventManager.NewTasksHadBeenAddedEvent += StartScene;
	}

	void OnDisable() 
	{
		EventManager.NewTasksHadBeenAddedEvent -= StartScene;
	}
	
	public void StartScene(List<Task> tasks)
	{
		if (DlgAbstract.IsAnyDlgOpen)
			DlgAbstract.CloseAllScreens();

		IsOpen = true;
		TabsController.instance.SetHorizontalSliding(false);
		TabsController.instance.SetActiveEventSystem(false);
		// m_tasks holds the caller's own list, so the caller sees it emptied as cards are created.
		m_maxTasks = tasks.Count;
		m_currTaskNumber = 0;
		m_tasks = tasks;
		m_ground.SetActive(true);
		m_backgound.SetActive(true);
		CreateBox();
		SetTaskCountText(m_currTaskNumber, m_maxTasks);
	}

	public void StartScene(TaskPack pack)
	{
		m_pack = pack;
		StartScene(pack.OpenPack());
	}

	void Update()
	{
		// Clicks are ignored while no card is waiting. With 3 tasks: landing shows card 1 (1/3),
		// then clicks show card 2 and card 3, and the next click sends the box out and ends the
		// scene.
		if (Input.GetMouseButtonDown(0) && m_currTask != null)
		{
			m_currTask.GoOut();
			m_currTask = null;

			if (m_tasks.Count > 0)
			{
				m_box.Shake();
				this.Invoke(CreateTask, 0.2f);
			}
			else
			{
				// The box leaves before EndScene runs, giving its GoOut animation time to play
				// before the box is destroyed.
				this.Invoke(m_box.GoOut, 0.4f);
				this.Invoke(EndScene, 0.9f);
			}
		}
	}

	private void CreateTask()
	{
		var obj = Instantiate(m_taskPrefab, m_backgound.transform);
		obj.transform.position = m_startTaskPosition.position;
		obj.transform.localScale = Vector3.zero;
		obj.SetActive(true);
		m_currTask = obj.GetComponent<TaskFromBox>();
		// Taking index 0 and then removing it hands out the tasks in list order.
		m_currTask.InitData(m_tasks[0]);
		m_tasks.RemoveAt(0);
		m_currTask.FlyFromBox();

		m_currTaskNumber++;
		SetTaskCountText(m_currTaskNumber, m_maxTasks);
	}

	private void CreateBox()
	{
		var obj = Instantiate(m_boxPrefab, transform);
		obj.transform.position = m_startBoxPosition.position;
		obj.SetActive(true);
		m_box = obj.GetComponent<TasksBox>();
		m_box.BoxOnGroundEvent += OnBoxGrounded;
	}

	private void OnBoxGrounded()
	{
		this.Invoke(CreateTask, 0.5f);
		// Unsubscribing here makes the landing start the card sequence only once.
		m_box.BoxOnGroundEvent -= OnBoxGrounded;
	}

	private void EndScene()
	{
		// The null checks allow for the box or card already being gone when the scene ends.
		if (m_box != null)
			Destroy(m_box.gameObject);

		if(m_currTask != null)
			Destroy(m_currTask.gameObject);

		m_box = null;
		m_currTask = null;
		m_tasks = null;
		m_ground.SetActive(false);
		m_backgound.SetActive(false);
		// Restores the tab sliding and event system that StartScene turned off.
		TabsController.instance.SetHorizontalSliding(true);
		TabsController.instance.SetActiveEventSystem(true);
		IsOpen = false;
	}

	private void SetTaskCountText(int currTaskNumber, int maxTasksCount)
	{
		// The counter shows cards created so far against the total, such as "0/3" before the first
		// card appears.
		m_tasksCounter.SetText(string.Format("{0}/{1}", currTaskNumber, maxTasksCount));
	}
}
