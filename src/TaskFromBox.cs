/*
 * Fills a task card's visuals from a Task and plays its fly-in and exit animations. InitData sets
 * the texts, icons, stars, timer and progress bar; GoOut triggers the exit animation and destroys
 * the card half a second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskFromBox : MonoBehaviour
{
    [SerializeField] Animator m_animator;

    [SerializeField]
    [Header("Task feilds:")]
    private Text m_gameName;
    [SerializeField] private Text m_taskDescription;
    [SerializeField] private Text m_awardGold;
    [SerializeField] private Text m_awardXp;
    [SerializeField] private Image m_gameIcon;
    [SerializeField] private Image m_background;
    [SerializeField] private GameObject m_clock;
    [SerializeField] private Slider m_progressBar;

    [SerializeField]
    [Header("Hard Level:")]
    private Image[] m_hardLvlObjects;


    public void InitData(Task task)
    {
        // The localization key is the GameName enum name for the id, lowercased, plus "_name".
        var _gameName = Localization.Get(((GameName)task.gameID).ToString().ToLower() + "_name");
        m_gameName.SetText(_gameName);
        m_taskDescription.SetText(task.GetNameTranslate());

        m_gameIcon.sprite = ResourcesLoader.GetGameIconSprite(task.gameID);

        m_background.sprite = ResourcesLoader.GetTaskBackgroundSprite(task.gameID);

        m_awardGold.SetText(task.AwardGold.ToString());
        m_awardXp.SetText(task.AwardXP.ToString());

        SetStarsColor(task.gameID);
        SetDifficultyLevel(task.taskLevel);

        m_clock.SetActive(task.IsTimer);

        m_progressBar.gameObject.SetActive(task.IsTotal);
        // Only tasks with IsTotal show the bar, starting empty with a maximum of TaskValue.
        if(m_progressBar.gameObject.activeSelf)
        {
            m_progressBar.maxValue = task.TaskValue;
            m_progressBar.value = 0;
        }
    }

    protected void SetDifficultyLevel(int hardLvl)
    {
        // Lights the first hardLvl stars through each star's first child; e.g. hardLvl 2 with
        // three stars turns on stars 0 and 1 only, and 0 lights none.
        for(var i = 0; i < m_hardLvlObjects.Length; i++)
        {
            m_hardLvlObjects[i].transform.GetChild(0).gameObject.SetActive(i < hardLvl ? true : false);
        }
    }

    private void SetStarsColor(int gameId)
    {
        // Every star image gets the same per-game inactive sprite; the lit look comes from the
        // child toggled in SetDifficultyLevel.
        var starSprite = ResourcesLoader.GetSprite("tasks/star_unactive_", gameId);

        for(var i = 0; i < m_hardLvlObjects.Length; i++)
        {
            m_hardLvlObjects[i].sprite = starSprite;
        }
    }

    public void FlyFromBox()
    {
        m_animator.SetTrigger("Fly");
    }

    public void GoOut()
    {
        m_animator.SetTrigger("GoOut");
        Destroy(gameObject, .5f);
    }
}
