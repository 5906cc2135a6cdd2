/*
 * Sets up the footer on Init: the progress bar, help button visibility and every feature button,
 * in that order.
 */
using UnityEngine;

public class GameFooter : MonoBehaviour {
	[SerializeField, Header("Task progress bar")] private TaskProgressbar m_progressBar;
    [SerializeField] private GameObject m_helpBtn;
	[SerializeField, Header("Feature Buttons")] private UseFeatureBtnAbstract[] m_featureButtons;

	public void Init () {
		m_progressBar.Init ();
        // The help button shows only when a task exists and the tutorial has ended.
        m_helpBtn.SetActive(SingletonGameObject<TaskObject>.Instance.MyTask != null && GameController.instance.Tutorial.IsEnd);
		for (int i = 0; i < m_featureButtons.Length; i++) {
			m_featureButtons[i].InitBtn ();
		}
	}
}
