/*
 * Opens the game-over dialog after m_delay and grants the experience earned from deleted rows. A
 * non-zero amount is shown and, half a second later, a flying experience effect plays. Both exits
 * show an interstitial ad to non-paying users before loading the menu or restarting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DlgGameOver : DlgAbstract
{
    [SerializeField]
    private Text m_expCountText;

    [SerializeField]
    private float m_delay;

    public void OnGameOver()
    {
        StartCoroutine(OpenDlgWithDelay(m_delay));
    }

    private IEnumerator ShowExpEffectWithDelay(int expCount, float delay)
    {
        yield return new WaitForSeconds(delay);

        FlyObjectsEffect.Instance.ShowExpEffect(transform.position, expCount);
    }

    #region Events
    public void ExitToMenu()
    {
        CloseDlg();

        if (!User.IsPayer)
        {
            ADSManager.TryShowInterstitial();
        }

        // Menu screen 1 is used here, while a completed task returns to screen 2.
        SceneLoader.LoadMainMenu(1);
    }

    public void RestartGame()
    {
        CloseDlg();

        if (!User.IsPayer)
        {
            ADSManager.TryShowInterstitial();
        }

        SceneLoader.RestartScene();
    }
    #endregion

    private IEnumerator OpenDlgWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        OpenDlg();

        // No task bonus applies here; only rows count. For example, a rate of 2 with 5 rows gives
        // 10.
        int expCount = GameController.instance.ExpPerAction * SingletonGameObject<GameStatistics>.Instance.CurrentDeletedRowsCount;
        // ChangeExperience is called even when the amount is zero.
        SingletonGameObject<User>.Instance.ChangeExperience(expCount);

        m_expCountText.text = "+ " + expCount;

        if (expCount > 0)
        {
            // A nested coroutine delays the effect without holding up this method.
            StartCoroutine(ShowExpEffectWithDelay(expCount, 0.5f));
        }
        else
        {
            m_expCountText.gameObject.SetActive(false);
        }
    }
}
