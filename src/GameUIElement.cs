/*
 * Shows one game card with four child state panels and keeps exactly one of them active. Init
 * picks the state in a fixed order and then initializes the matching panel. While enabled, the
 * card listens for level-up and game-added events and reruns Init with its stored game, so it
 * follows the player's progress.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[SelectionBase]
public class GameUIElement : MonoBehaviour
{
    public enum StateGameUI
    {
        Play,
        Buy,
        LvlReq,
        Coming
    }

    [SerializeField] private GameUI_canPlayState m_playState;
    [SerializeField] private GameUI_canBuyState m_buyState;
    [SerializeField] private GameUI_UnavailableState m_unavailableState;
    [SerializeField] private GameUI_ComingState m_comingState;

    public StateGameUI State { get; private set; }
    public Game Game { get; private set; }

    public Button[] PlayStateButtons
    {
        get { return m_playState.Buttons; }
    }

    private void OnEnable()
    {
        EventManager.LevelUpEvent += OnLvlUp;
        EventManager.GameHasBeenAddedEvent += OnGameHasBeenAdded;
    }

    private void OnDisable()
    {
        EventManager.LevelUpEvent -= OnLvlUp;
        EventManager.GameHasBeenAddedEvent -= OnGameHasBeenAdded;
    }

    public void Init(Game game)
    {
        Game = game;

        // The id test comes first, so any id above 6 shows Coming even if the user owns it.
        if (game.id > 6)
        {
            SetState(StateGameUI.Coming);
            m_comingState.Init(game);
        }
        else if (SingletonGameObject<User>.Instance.HasGame(game.id))
        {
            SetState(StateGameUI.Play);
            m_playState.Init(game);
        }
        else if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= game.lvlReq)
        {
            SetState(StateGameUI.Buy);
            m_buyState.Init(game);
        }
        else
        {
            SetState(StateGameUI.LvlReq);
            m_unavailableState.Init(game);
        }
    }

    private void SetState(StateGameUI state)
    {
        State = state;
        m_playState.gameObject.SetActive(state == StateGameUI.Play);
        m_buyState.gameObject.SetActive(state == StateGameUI.Buy);
        m_unavailableState.gameObject.SetActive(state == StateGameUI.LvlReq);
        m_comingState.gameObject.SetActive(state == StateGameUI.Coming);
    }

    private void OnLvlUp(Level lvl)
    {
        // Skips events that arrive before the first Init.
        if (Game != null)
            Init(Game);
    }

    private void OnGameHasBeenAdded(Game game)
    {
        if (Game != null)
            Init(Game);
    }

    public void SetEnableButtons(bool state)
    {
        // By default GetComponentsInChildren skips inactive objects, so buttons in hidden state
        // panels are left untouched. Only the Button components are toggled and the objects stay
        // visible.
        var buttons = GetComponentsInChildren<Button>();

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].enabled = state;
        }
    }
}
