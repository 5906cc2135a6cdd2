/*
 * Queues completed achievements and shows them one at a time on an animated panel with name, icon
 * and stars. OnAchievementCompleted adds to the queue and starts the first display only when none
 * is playing. ShowPanel is public, and each later call shows and removes the next entry. When it
 * finds the queue empty while playing, it clears the flag so the next completion starts a display
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementCompletedPanel : MonoBehaviour
{
    [SerializeField] private Text m_achievementName;
    [SerializeField] private Text m_achievementComplete;
    [SerializeField] private Image m_achievementIcon;
    [Header("Stars")]
    [SerializeField] private Sprite m_activeStarSprite;
    [SerializeField] private Sprite m_unactiveStarSprite;
    [SerializeField] private Image[] m_stars;

    private bool m_isAnimationPlaying;
    private List<Achievement> m_achievements = new List<Achievement>();
    private Animator m_animator;

    #region MonoBehaviour functions
    void OnEnable()
    {
        m_animator = GetComponent<Animator>();
        EventManager.AchievementCompletedEvent += OnAchievementCompleted;
    }

    void OnDisable()
    {
        EventManager.AchievementCompletedEvent -= OnAchievementCompleted;
    }
    #endregion

    public void OnAchievementCompleted(Achievement achievement)
    {
        m_achievements.Add(achievement);
        if (!m_isAnimationPlaying)
        {
            // ShowPanel runs while the flag is still false, so its empty-queue exit is skipped and
            // the new entry is shown.
            ShowPanel();
            m_isAnimationPlaying = true;
        }
    }

    public void ShowPanel()
    {
        if (m_achievements.Count == 0 && m_isAnimationPlaying)
        {
            m_isAnimationPlaying = false;
            return;
        }

        // GetCurrLevel is used one-based: level 2 gives index 1 into achValues and the stars.
        int achievementLevel = m_achievements[0].GetCurrLevel() - 1;

        m_achievementName.text = Localization.GetRightTranslateWithFormat(m_achievements[0].nameKey, m_achievements[0].achValues[achievementLevel]);
        m_achievementComplete.SetText(Localization.Get("phrase_achievementComplete"));
        m_achievementIcon.sprite = ResourcesLoader.GetGameIconSprite(m_achievements[0].gameID);
        SetStars(achievementLevel);

        m_animator.SetTrigger("ShowPanel");
        m_achievements.RemoveAt(0);
    }

    /// <summary>
    /// Clamps to the last star: with three stars and level index 5, index 2 is used and all three
    /// are active; with index 1, stars 0 and 1 are active.
    /// </summary>
    private void SetStars(int achLevel)
    {
        if (achLevel >= m_stars.Length)
        {
            achLevel = m_stars.Length - 1;
        }

        for(int i = 0; i < m_stars.Length; i++)
        {
            m_stars[i].sprite = (i <= achLevel) ? m_activeStarSprite : m_unactiveStarSprite;
        }
    }
}
