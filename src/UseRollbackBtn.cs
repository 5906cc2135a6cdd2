/*
 * Handles the undo button. InitBtn reads the RollBack feature's state, charges and required level,
 * prepares the pop-up messages, and subscribes to player moves, hold-zone swaps and skip presses,
 * each of which re-arms the button. After the tutorial, UseFeature spends one charge and raises
 * RollBackBtnDownEvent only if a move has happened since the last undo and the grid is still. The
 * button then stays disarmed until the next move, so undos cannot be chained.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class, which handles Roll Back btn event
/// </summary>
public class UseRollbackBtn : UseFeatureBtnAbstract
{
    // Events
    public static Action RollBackBtnDownEvent = null;

    // Private fields
    private bool m_canMove = false;

    /// <summary>
    /// Stays true until the first move of the game, so the button does nothing before there is a
    /// move to undo.
    /// </summary>
    private bool m_isFirstMove = true;

    private Vector2 m_screenCenter;

    private string m_featureNotAvailableText;

    private string m_featureEnded;

    // Methods
    private void OnDisable()
    {
        Grid.PlayerMoveEvent -= OnPlayerMove;
        HoldZone.FiguresWereSwitchedEvent -= OnPlayerMove;
        UseSkipFigureBtn.SkipFigureBtnDownEven -= OnPlayerMove;
    }

    /// <summary>
    /// Initialize btn
    /// </summary>
    public override void InitBtn()
    {
        Feature rollBackFeature;
        GameController.instance.Features.TryGetValue("RollBack", out rollBackFeature);
        FeatureAvailable = rollBackFeature.IsOpen;
        FeatureCounter = rollBackFeature.CurrentValue;
        LvlReq = rollBackFeature.GetTierValues().levelRequired;
        Sprite = FeatureAvailable ? m_availableSprite : m_unavailableSprite;
        m_label.SetActive(FeatureAvailable);

        // The main camera's world position is used as the point where messages pop up.
        m_screenCenter = Camera.main.transform.position;
        // At or above the required level the message points to the shop; below it, the message
        // names the level needed.
        m_featureNotAvailableText = SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= LvlReq ? Localization.Get("feature_needBuyInShop") : Localization.GetWithFormat("feature_notAvailable_text", LvlReq);
        m_featureEnded = Localization.Get("feature_ended");

        RefreshTextCounter();

        // Events
        Grid.PlayerMoveEvent += OnPlayerMove;
        HoldZone.FiguresWereSwitchedEvent += OnPlayerMove;
        UseSkipFigureBtn.SkipFigureBtnDownEven += OnPlayerMove;
    }

    /// <summary>
    /// Use feature, if conditions are satisfied
    /// </summary>
    public override void UseFeature()
    {
        if(!GameController.instance.Tutorial.IsEnd)
        {
            return;
        }

        if(FeatureAvailable)
        {
            // With no charges left, the ended message appears even when the button is disarmed.
            if (FeatureCounter <= 0)
            {
                PopUpText.instance.Show(m_featureEnded, m_screenCenter);
            }
            else if(m_canMove)
            {
                // FeatureCounter was already checked above, so this returns only on the first move
                // or while the grid is moving, and m_canMove stays true.
                if (m_isFirstMove || Grid.instance.IsMoving || FeatureCounter <= 0)
                {
                    return;
                }
            
                FeatureCounter--;

                RefreshTextCounter();
                RollBackBtnDownEvent.SafeInvoke();
                m_canMove = false;
            }
        }
        else
        {
            PopUpText.instance.Show(m_featureNotAvailableText, m_screenCenter);
        }
    }

    /// <summary>
    /// Actions, which does the player "moves"
    /// </summary>
    private void OnPlayerMove()
    {
        m_isFirstMove = false;
        m_canMove = true;
    }
    
    /// <summary>
    /// Event, which invokes on player move.
    /// </summary>
    private void OnPlayerMove(int addedScore, int deletedRows, int combo)
    {
        // The three move values are ignored; any move arms the button.
        OnPlayerMove();
    }

    /// <summary>
    /// Method, which update button rollback counter.
    /// </summary>
    private void RefreshTextCounter()
    {
        m_featureCounterText.SetText(FeatureCounter);
    }
}
