/*
 * Connects the in-game screen to game events. Init finds the header and footer, initialises them,
 * and subscribes handlers for game end, player moves, the exit button and the task info button;
 * OnDisable removes them again. A player move may show a pop-up over the board with a one-time
 * new-record message, a combo multiplier, or the points from cleared rows. At game end it picks
 * the task-complete, plain game-over or task-failure dialog from the end flag and whether a task
 * exists. Escape toggles the exit dialog only when the tutorial is over, no dialog is open and the
 * grid is still.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameUIController : MonoBehaviour
{
    // Static fields
    public static GameUIController instance = null;

    // Serialized fields
	[SerializeField] private Text m_tutorialText = null;
	[SerializeField] private Text m_AddedScoreText = null;
	[Header("Dialogs")]
	[SerializeField] private DlgExitGame m_exitGameDlg = null;
	[SerializeField] private DlgCompleteTask m_dlgCompleteTask = null;
	[SerializeField] private DlgTaskFailure m_dlgTaskFailure = null;
	[SerializeField] private DlgGameOver m_dlgGameOver = null;
	[SerializeField] private DlgTaskInfomation m_taskInfoDlg = null;
	
	// Private fields
	private GameHeader m_header = null;
	private GameFooter m_footer = null;
	private Animator m_animator = null;
	private string m_tutorialTranslate = null;
	private string m_letsGoTranslate = null;
	/// <summary>
	/// Set once the new-record text has been shown, so later moves in the same game fall through to
	/// combo or score text; Init clears it for the next game.
	/// </summary>
	private bool isNewhighscore = false;

	// Instantiate instance in awake
	private void Awake()
	{
	    // The first instance becomes the shared one; a later duplicate destroys only this
	    // component, not its GameObject.
	    if (instance == null)
	        instance = this;
	    else if (instance != this)
	        Destroy(this);
	}

	private void OnDisable()
	{
		Grid.PlayerMoveEvent -= OnPlayerMove;
		EventManager.CompleteTaskEvent -= m_dlgCompleteTask.OnTaskComplete;
		GameController.EndOfGameEvent -= ShowRightDlgOnGameOver;
		ExitGame_btn.BtnDownEvent -= m_exitGameDlg.OpenDlg;
		TaskProgressbar.BtnTaskInfoDownEvent -= m_taskInfoDlg.OpenDlg;
	}

	/// <summary>
	/// The events are hooked up only here, so this must run before play; calling it twice without
	/// OnDisable in between adds every handler twice.
	/// </summary>
	public void Init()
	{
		isNewhighscore = false;
		m_footer = FindObjectOfType<GameFooter>();
		if (m_footer != null)
		{
			m_footer.Init();
		}
		
		m_header = FindObjectOfType<GameHeader>();
		if (m_header != null)
		{
			m_header.Init();
		}

		GameController.EndOfGameEvent += ShowRightDlgOnGameOver;
		Grid.PlayerMoveEvent += OnPlayerMove;
		ExitGame_btn.BtnDownEvent += m_exitGameDlg.OpenDlg;
		TaskProgressbar.BtnTaskInfoDownEvent += m_taskInfoDlg.OpenDlg;
	}

	// If escape key is pressed toggle the exit dialog
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && GameController.instance.Tutorial.IsEnd && !DlgAbstract.IsAnyDlgOpen && !Grid.instance.IsMoving)
		{
			if (!m_exitGameDlg.IsOpened)
			{
				m_exitGameDlg.OpenDlg();
			}
			else
			{
				m_exitGameDlg.CloseDlg();
			}
		}
	}

	// Reset current scene
	public void Restart()
	{
		StartCoroutine(RestartWithDelay());
	}

	// If player makes a move -> show stats
	private void OnPlayerMove(int addedScore, int deleteRows, int comboCount)
	{
		// Checked in priority order: record, then combo, then plain score. The record case needs
		// an earlier record above zero, so the first game never shows it. Example: record 500 and
		// score 520 shows the record text once; a later move with combo 3 shows "x3". A move with
		// no combo that clears no rows shows nothing.
		if(SingletonGameObject<GameStatistics>.Instance.CurrScore > SingletonGameObject<GameStatistics>.Instance.CurrGameRecord  && !isNewhighscore && SingletonGameObject<GameStatistics>.Instance.CurrGameRecord > 0)
		{
			m_AddedScoreText.text = Localization.Get("lbl_new_highscore");
			isNewhighscore = true;
		}
		else if(comboCount > 1)
		{
			m_AddedScoreText.text = Localization.Get("lbl_combo") + " x" + comboCount;
		}
		else if(deleteRows > 0)
		{
			m_AddedScoreText.text = "+" + addedScore;
		}
		else
		{
			return;
		}

		// The Animator is fetched on the first pop-up and reused after that.
		if(m_animator == null)
		{
			m_animator = GetComponent<Animator>();
		}

		m_animator.SetTrigger("ShowCombo");
	}

	private IEnumerator RestartWithDelay()
	{
		// Waits half a second and then reloads the active scene by its build index.
		yield return new WaitForSeconds(0.5f);
	    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	/// <summary>
	/// A false flag means the game ended because the task was completed.
	/// </summary>
	private void ShowRightDlgOnGameOver(bool isGameOver)
	{
		if(!isGameOver)
		{
			m_dlgCompleteTask.OnTaskComplete(SingletonGameObject<TaskObject>.Instance.MyTask);
		}
		else if(SingletonGameObject<TaskObject>.Instance.MyTask == null)
		{
			m_dlgGameOver.OnGameOver();
		}
		else
		{
			m_dlgTaskFailure.OnTaskFailure();
		}
	}
}
