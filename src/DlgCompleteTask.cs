/*
 * Plays the reward sequence when a task is finished. The game is paused, and after m_delay the
 * dialog opens and the rise effects start. The gold and experience are then shown and the
 * experience is granted. Half a second later the fireworks and the flying coin and experience
 * effects play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DlgCompleteTask : DlgAbstract
{
    [SerializeField]
    private Text m_addGoldText;
    [SerializeField]
    private Text m_expValueText;

    [SerializeField]
    private ParticleSystem m_fireWorksEffect;
    [SerializeField]
    private ParticleSystem[] m_riseEffects;

    [SerializeField]
    private float m_delay;

    public void OnTaskComplete(Task task)
    {
        // The caller returns at once; the dialog appears only after m_delay seconds.
        StartCoroutine(OpenDlgCoroutine(task, m_delay));
    }

    private IEnumerator OpenDlgCoroutine(Task task, float delay)
    {
        GameController.instance.SetPause(true);

        yield return new WaitForSeconds(delay);

        OpenDlg();

        for(int i=0; i<m_riseEffects.Length; i++)
        {
            m_riseEffects[i].Play();
        }

        m_addGoldText.text = "+" + task.AwardGold;
        // Experience is the per-action rate times the rows deleted this game, plus the task's own
        // XP. For example, with a rate of 2, 5 rows and AwardXP 10, the result is 2·5+10 = 20.
        int expCount = GameController.instance.ExpPerAction * SingletonGameObject<GameStatistics>.Instance.CurrentDeletedRowsCount + task.AwardXP;

        // Only a positive total is granted and shown; otherwise the label is hidden.
        if (expCount > 0)
        {
            SingletonGameObject<User>.Instance.ChangeExperience(expCount);

            m_expValueText.text = "+" + expCount;
        }
        else
        {
            m_expValueText.gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(0.5f);

        m_fireWorksEffect.Play();

        FlyObjectsEffect.Instance.ShowCoinsEffect(transform.position, task.AwardGold);

        // This repeats the positive check so no experience effect flies when none was granted.
        if(expCount > 0)
        {
            FlyObjectsEffect.Instance.ShowExpEffect(transform.position, expCount);
        }
    }

    public void LoadMainMenu()
    {
        CloseDlg();

        if (User.CanShowInterstitial)
        {
            ADSManager.TryShowInterstitial();
        }
        
        // Screen 2 is passed here, where DlgGameOver passes 1 for its menu exit.
        SceneLoader.LoadMainMenu(2);
    }
}
