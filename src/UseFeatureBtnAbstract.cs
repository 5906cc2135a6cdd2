/*
 * Base for the paid helper buttons. Subclasses set FeatureCounter, LvlReq and FeatureAvailable in
 * InitBtn, choose the available or unavailable sprite through Sprite, and spend a charge in
 * UseFeature. The Button and Image components are fetched on first use and cached. Sprite can only
 * be set, and setting it replaces the image's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class, which controlls features buttons
/// </summary>
[RequireComponent(typeof(Button))]
public abstract class UseFeatureBtnAbstract : MonoBehaviour
{
    // Serialized fields
    [SerializeField] protected Sprite m_availableSprite = null;

    [SerializeField] protected Sprite m_unavailableSprite = null;

    /// <summary>
    /// Subclasses show m_label only when the feature is available, and m_featureCounterText shows
    /// the remaining charges.
    /// </summary>
    [SerializeField] protected GameObject m_label = null;

    [SerializeField] protected Text m_featureCounterText = null;

    // Private fields
    private Image m_image = null;

    private Button m_button = null;

    // Class properties
    /// <summary>
    /// Gets or sets counter of features.
    /// </summary>
    public int FeatureCounter
    {
        get;
        protected set;
    }

    /// <summary>
    /// Gets or sets the level required to unblock features.
    /// </summary>
    public int LvlReq
    {
        get;
        protected set;
    }

    /// <summary>
    /// Gets or sets the feature available.
    /// </summary>
    public bool FeatureAvailable
    {
        get;
        protected set;
    }

    /// <summary>
    /// Gets the use button.
    /// <br>This component is cashed.</br>
    /// </summary>
    public Button UseBtn
    {
        get
        {
            if (m_button == null)
            {
                m_button = GetComponent<Button>();
            }

            return m_button;
        }
    }

    // Set btn sprite
    protected Sprite Sprite
    {
        set
        {
            // The Image is looked up on the first assignment, so InitBtn can set the sprite before
            // anything else uses the component.
            if(m_image == null)
            {
                m_image = GetComponent<Image>();
            }
            
            m_image.sprite = value;
        }
    }

    /// <summary>
    /// Method, which is invoked to initialize feature btn
    /// </summary>
    public abstract void InitBtn();

    /// <summary>
    /// Method, which is invoked to use feature.
    /// </summary>
    public abstract void UseFeature();
}
