/*
 * Plays sound effects and background music in response to game and UI events. A single instance is
 * created on demand from a prefab and kept across scene loads. Its Init maps string keys to the
 * serialized AudioSources, and the handlers subscribed in OnEnable translate events into those
 * keys. Effects are gated by Settings.SoundsOn and music by Settings.MusicOn. One music track at
 * most plays at a time, and it is switched on every scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Collections.Generic;

public class AudioController : MonoBehaviour
{
    [SerializeField]
    private AudioSource m_backgroundMusic;
    [SerializeField]
    private AudioSource m_gameMusic;
    [SerializeField]
    private AudioSource m_btnClick;
    [SerializeField]
    private AudioSource m_dlgOpen;
    [SerializeField]
    private AudioSource m_coinsFly;
    [SerializeField]
    private AudioSource m_successfulPurchase;
    [SerializeField]
    private AudioSource m_lvlUp;
    [SerializeField]
    private AudioSource m_tabSliding;
    [SerializeField]
    private AudioSource m_putFigure;
    [SerializeField]
    private AudioSource m_dropRow;
    [SerializeField]
    private AudioSource m_combo;
    [SerializeField]
    private AudioSource m_taskComplete;
    [SerializeField]
    private AudioSource m_gameOver;
    [SerializeField]
    private AudioSource m_matchBlocks;

    private Dictionary<string, AudioSource> m_soundsSources = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioSource> m_musicSources = new Dictionary<string, AudioSource>();
    /// <summary>
    /// Set by GetInstance and holds the instance created there.
    /// </summary>
    private static AudioController s_instance;

    public static AudioController GetInstance()
    {
        if (s_instance == null)
        {
            // Creation is lazy: if the prefab cannot be loaded as a GameObject, the method returns
            // null and the next call tries again.
            GameObject instance = Instantiate(Resources.Load("prefabs/AudioController")) as GameObject;

            if (instance == null)
            {
                return null;
            }

            instance.name = "Singleton_" + typeof(AudioController).Name;
            s_instance = instance.GetComponent<AudioController>();
            // Init runs here right after creation; a second run would throw, because
            // Dictionary.Add rejects keys that already exist.
            s_instance.Init();
            // Keeps the object alive across scene loads, which lets OnSceneWasLoaded switch tracks
            // on each load.
            DontDestroyOnLoad(instance);
        }

        return s_instance;
    }

    private void Init()
    {
        //one_shots

        m_soundsSources.Add("Click", m_btnClick);
        m_soundsSources.Add("ObjFly", m_coinsFly);
        m_soundsSources.Add("Purchase", m_successfulPurchase);
        m_soundsSources.Add("LvlUp", m_lvlUp);
        m_soundsSources.Add("TabSliding", m_tabSliding);
        m_soundsSources.Add("Figure", m_putFigure);
        m_soundsSources.Add("Row", m_dropRow);
        m_soundsSources.Add("Combo", m_combo);
        m_soundsSources.Add("TaskComplete", m_taskComplete);
        m_soundsSources.Add("GameOver", m_gameOver);

        //background

        m_musicSources.Add("MenuMusic", m_backgroundMusic);
        m_musicSources.Add("GameMusic", m_gameMusic);
    }

    /// <summary>
    /// The handlers are removed again in OnDisable, so events stop reaching a disabled or destroyed
    /// instance.
    /// </summary>
    void OnEnable()
    {
        EventManager.ButtonClickEvent += OnAnyBtnClick;
        EventManager.FlyObjectEvent += OnFlyCoins;
        EventManager.SuccessfulPurchaseEvent += OnSuccessfulPurchase;
        EventManager.TabSlidingEvent += OnAnyTabOpened;
        EventManager.ChangeMusicStateEvent += OnMusicStateChanged;
        GameController.EndOfGameEvent += OnGameEnd;
        Grid.PlayerMoveEvent += OnPlayerMove;
        EventManager.LevelUpEvent += OnLvlUp;
        EventManager.GameHasBeenAddedEvent += OnGameAdded;

        SceneManager.sceneLoaded += OnSceneWasLoaded;
    }

    void OnDisable()
    {
        EventManager.ButtonClickEvent -= OnAnyBtnClick;
        EventManager.FlyObjectEvent -= OnFlyCoins;
        EventManager.SuccessfulPurchaseEvent -= OnSuccessfulPurchase;
        EventManager.TabSlidingEvent -= OnAnyTabOpened;
        EventManager.ChangeMusicStateEvent -= OnMusicStateChanged;
        GameController.EndOfGameEvent -= OnGameEnd;
        Grid.PlayerMoveEvent -= OnPlayerMove;
        EventManager.LevelUpEvent -= OnLvlUp;
        EventManager.GameHasBeenAddedEvent -= OnGameAdded;

        SceneManager.sceneLoaded -= OnSceneWasLoaded;
    }

    private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        // Only the "MainMenu" scene gets menu music; every other scene gets the game track.
        if (scene.name == "MainMenu")
        {
            PlayMusic("MenuMusic", true);
        }
        else
        {
            PlayMusic("GameMusic", true);
        }
    }

    private void PlaySound(string key, bool playState)
    {
        // With sounds off the method returns early, so even a stop request is ignored. Unknown
        // keys are ignored as well.
        if (!Settings.SoundsOn || !m_soundsSources.ContainsKey(key))
        {
            return;
        }

        if (playState)
        {
            m_soundsSources[key].Play();
        }
        else
        {
            m_soundsSources[key].Stop();
        }
    }

    private void PlayMusic(string key, bool playState)
    {
        if (!m_musicSources.ContainsKey(key))
        {
            return;
        }

        // Playback is exclusive: the requested track plays only when music is on and playState is
        // true, and every other track is stopped. With playState false, all tracks stop. An
        // unknown key returns before anything is stopped.
        foreach (KeyValuePair<string, AudioSource> entry in m_musicSources)
        {
            if (entry.Key == key && Settings.MusicOn && playState)
            {
                entry.Value.Play();
            }
            else
            {
                entry.Value.Stop();
            }
        }
    }

    #region eventHandlers

    private void OnAnyBtnClick(Button btn)
    {
        PlaySound("Click", true);
    }

    private void OnAnyDlgOpen(DlgAbstract dlg)
    {
        if (m_dlgOpen != null)
        {
            m_dlgOpen.Play();
        }
    }

    private void OnFlyCoins()
    {
        PlaySound("ObjFly", true);
    }

    private void OnSuccessfulPurchase()
    {
        PlaySound("Purchase", true);
    }

    private void OnGameAdded(Game anyGame)
    {
        // Adding a game reuses the purchase sound.
        OnSuccessfulPurchase();
    }

    private void OnLvlUp(Level lvl)
    {
        PlaySound("LvlUp", true);
    }

    private void OnAnyTabOpened()
    {
        PlaySound("TabSliding", true);
    }

    private void OnMusicStateChanged(bool state)
    {
        // Chooses the track from the active scene the same way OnSceneWasLoaded does, then passes
        // the new state, so false stops all music.
        PlayMusic(SceneManager.GetActiveScene().name == "MainMenu" ? "MenuMusic" : "GameMusic", state);
    }

    private void OnPlayerMove(int score, int rows, int combo)
    {
        // Priority is combo, then cleared rows, then a plain placement. For example, combo 2 with
        // 3 rows plays "Combo", and combo 1 with 1 row plays "Row".
        if (combo > 1)
        {
            PlaySound("Combo", true);
        }
        else if (rows > 0)
        {
            PlaySound("Row", true);
        }
        else
        {
            PlaySound("Figure", true);
        }
    }

    private void OnGameEnd(bool isGameOver)
    {
        // A lost game plays "GameOver"; any other end of game plays "TaskComplete".
        if (isGameOver)
        {
            PlaySound("GameOver", true);
        }
        else
        {
            PlaySound("TaskComplete", true);
        }
    }

    #endregion
}
