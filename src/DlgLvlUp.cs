/*
 * Shows a level-up reward: the new level number, the awarded task pack's difficulty and task
 * count, and the first newly unlocked game if the level has any. The dialog stays until any mouse
 * or touch press, which adds the opened pack's tasks to the user and closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgLvlUp : DlgAbstract
{
    [SerializeField]
    Text m_title;

    [SerializeField]
    Text m_levelValueText;

    [Header("New Game:")]
    [SerializeField]
    GameObject m_gameUiObj;

    [SerializeField]
    Text m_gameName;

    [SerializeField]
    Image m_gameIcon;

    [Header("New TaskPack:")]
    [SerializeField]
    Slider m_hardLvl;

    [SerializeField]
    Text m_taskCountText;


    Level m_lvl;


    public void OpenDlg(Level level)
    {
        base.OpenDlg();

        m_lvl = level;

        m_levelValueText.SetText(level.levelValue);
        SetTaskPackView(m_lvl.GetAwardTasksPack());
        
        var games = level.GetNewGamesOnLevel();
        // The game panel is hidden when the list is null or empty, and only the first game is
        // shown.
        m_gameUiObj.SetActive(games != null && games.Count > 0);
        if(m_gameUiObj.activeSelf)
        {
            SetGameView(games[0]);
        }
        
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnAnyTap();
        }
    }

    void OnAnyTap()
    {
        SingletonGameObject<User>.Instance.AddTasks(m_lvl.GetAwardTasksPack().OpenPack()) ;
        CloseDlg();
    }

    void SetGameView(Game game)
    {
        m_gameName.SetText(game.GetNameTranslate());
        m_gameIcon.sprite = ResourcesLoader.GetGameIconSprite(game.id);
    }

    void SetTaskPackView(TaskPack pack)
    {
        m_hardLvl.value = (float)pack.hardLvl;
        m_hardLvl.maxValue = 5;
        m_taskCountText.SetText("×" + pack.tasksCount);
    }

}
