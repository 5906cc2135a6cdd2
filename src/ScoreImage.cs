/*
 * Shows the current score next to the game record read at Init, and updates on score change events
 * while enabled. Once the score passes a record above zero, the score turns green and the
 * Hightscore trigger fires on every further change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class, which is used to display scores values on UI
/// </summary>
public class ScoreImage : MonoBehaviour
{

    // Components
    [SerializeField] private Text m_scoreText = null;

    [SerializeField] private Text m_hightScoreText = null;

    private Animator m_animator = null;

    // Private fileds
    private bool m_isHightscore = false;

    private int m_gameRecord;
    
    /// <summary>
    /// Initialization of UI.
    /// </summary>
    public void Init()
    {
        // The record is read only here, so every comparison during play uses the value from the
        // start of the game.
        m_gameRecord = SingletonGameObject<GameStatistics>.Instance.CurrGameRecord;
        m_scoreText.text = 0.ToString();
        m_hightScoreText.text = m_gameRecord.ToString();
        m_scoreText.color = Color.white;
        m_animator = GetComponent<Animator>();
    }


    private void OnEnable()
    {
        EventManager.ChangeScoreEvent += OnChangeScore;
    }

    private void OnDisable()
    {
        EventManager.ChangeScoreEvent -= OnChangeScore;
    }

    /// <summary>
    /// Change displayed values
    /// </summary>
    /// <param name="_score">Current score</param>
    private void OnChangeScore(int _score)
    {
        // With a record of zero the colour stays white and no trigger fires, but best-fit resizing
        // still turns on as soon as the score exceeds it.
        m_scoreText.color = _score > m_gameRecord && m_gameRecord > 0 ? Color.green : Color.white;
        m_scoreText.resizeTextForBestFit = _score > m_gameRecord ? true : false;
        m_isHightscore = _score > m_gameRecord ? true : false;

        if(m_isHightscore && m_gameRecord > 0)
        {
            m_animator.SetTrigger("Hightscore");
        }

        m_scoreText.text = _score.ToString();
    }
}
