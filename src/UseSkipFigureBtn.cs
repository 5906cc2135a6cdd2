/*
 * Handles the skip-piece button. InitBtn reads the SkipFigure feature's state, charges and
 * required level and prepares the messages. After the tutorial, UseFeature either shows a message
 * or spends one charge. Unlike the undo button, it needs no prior move and does not check whether
 * the grid is moving.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class, which handles Skip Figure btn event
/// </summary>
public class UseSkipFigureBtn : UseFeatureBtnAbstract
{
    // Events
    public static Action SkipFigureBtnDownEven = null;

    // Private fields
    private Vector2 m_screenCenter;

    private string m_featureNotAvailableText;

    private string m_featureEnded;

    // Methods
    /// <summary>
    /// Initialize btn
    /// </summary>
    public override void InitBtn()
    {
        Feature skipFeature;
        GameController.instance.Features.TryGetValue("SkipFigure", out skipFeature);
        FeatureAvailable = skipFeature.IsOpen;
        FeatureCounter = skipFeature.CurrentValue;
        LvlReq = skipFeature.GetTierValues().levelRequired;
        Sprite = FeatureAvailable ? m_availableSprite : m_unavailableSprite;
        m_label.SetActive(FeatureAvailable);

        m_screenCenter = Camera.main.transform.position;
        RefreshTextCounter();
        // At or above the required level the message points to the shop; below it, the message
        // names the level needed.
        m_featureNotAvailableText = SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= LvlReq ? Localization.Get("feature_needBuyInShop") : Localization.GetWithFormat("feature_notAvailable_text", LvlReq);
        m_featureEnded = Localization.Get("feature_ended");
    }

    /// <summary>
    /// Use feature, if conditions are satisfied
    /// </summary>
    public override void UseFeature()
    {        
        if(GameController.instance.Tutorial.IsEnd == false)
        {
            return;
        }

        if(FeatureAvailable)
        {
            if (FeatureCounter <= 0)
            {
                PopUpText.instance.Show(m_featureEnded, m_screenCenter);
            }
            else 
            {
                FeatureCounter--;
                
                RefreshTextCounter();
                // The save event is raised before the skip event, so its listeners run first; the
                // undo button treats the skip event as a move.
                EventManager.RollbackSaveFiguresEvent.SafeInvoke();
                SkipFigureBtnDownEven.SafeInvoke();
            }
        }
        else
        {
            PopUpText.instance.Show(m_featureNotAvailableText, m_screenCenter);
        }
    }

    /// <summary>
    /// Method, which update button roll back counter.
    /// </summary>
    private void RefreshTextCounter()
    {
        m_featureCounterText.SetText(FeatureCounter);
    }
}
