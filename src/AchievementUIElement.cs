/*
 * Draws one achievement row: the description, the gem award or a done label, a progress bar or a
 * claim button, and one star per claimed tier. InitData wires the claim button to a fresh handler
 * for the given achievement and then refreshes the view. The handler redraws the row after each
 * claim.
 */
using UnityEngine.UI;
using UnityEngine;

public class AchievementUIElement : MonoBehaviour
{
    [SerializeField]
    private Text m_description;
    [SerializeField]
    private Text m_progresText;
    [SerializeField]
    private Text m_awardText;
    [SerializeField]
    private Text m_completeText;
    [SerializeField]
    private Button m_getAward_b;
    [SerializeField]
    private Slider m_progressBar;
    [Header("Stars")]
    [SerializeField]
    private Sprite m_starEnabled;
    [SerializeField]
    private Sprite m_starDisabled;
    [SerializeField]
    private Image[] m_stars;

    private UnityEngine.Events.UnityAction m_unityAction;

    public void InitData(Achievement ach)
    {
        // The previous handler is removed so that reusing this element for another achievement
        // leaves only one listener.
        if (m_unityAction != null)
            m_getAward_b.onClick.RemoveListener(m_unityAction);

        m_getAward_b.GetComponentInChildren<Text>().SetText(Localization.Get("btn_get"));
        m_completeText.SetText(Localization.Get("phrase_achivementDone"));

        m_unityAction = () =>
        {
            EventManager.GetAchievementBtnDownEvent.SafeInvoke(ach, false);
            // The effect reads the award before OnGetAwardBtnDown raises the awarded level, so it
            // shows the gems of the tier being claimed.
            FlyObjectsEffect.Instance.ShowGemsEffect(m_awardText.transform.position, ach.GetCurrAwardValue());
            ach.OnGetAwardBtnDown();
            RefreshData(ach);
        };
        m_getAward_b.onClick.AddListener(m_unityAction);
        RefreshData(ach);
    }

    private void RefreshData(Achievement ach)
    {
        m_description.SetText(ach.GetGeneratedNameTranslate());
        m_awardText.gameObject.SetActive(ach.IsCompletelyAwarded == false);
        m_completeText.gameObject.SetActive(ach.IsCompletelyAwarded);
        // The bar shows while the current tier is in progress and the button shows once the tier
        // is reached; neither shows after all tiers are claimed.
        m_progressBar.gameObject.SetActive(ach.IsCompletelyAwarded == false && ach.CurrentTaskIsDone == false);
        m_getAward_b.gameObject.SetActive(ach.IsCompletelyAwarded == false && ach.CurrentTaskIsDone);
        m_awardText.text = m_awardText.gameObject.activeSelf ? ach.GetCurrAwardValue().ToString() : string.Empty;
        m_progressBar.maxValue = m_progressBar.gameObject.activeSelf ? ach.GetCurrTaskValue() : 0;
        m_progressBar.value = m_progressBar.gameObject.activeSelf ? ach.GetProgress() : 0;
        m_progresText.text = m_progressBar.gameObject.activeSelf ? (ach.GetProgress() + " / " + ach.GetCurrTaskValue()) : string.Empty;

        SetStarsState(ach.GetAwardedLvl());
    }

    private void SetStarsState(int achLevel)
    {
        // Star i lights when more than i tiers are claimed; for example, level 2 lights the first
        // two stars.
        for (int i = 0; i < m_stars.Length; i++)
            m_stars[i].sprite = achLevel > i ? m_starEnabled : m_starDisabled;
    }

}
