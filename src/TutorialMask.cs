/*
 * Dims the screen around a target for the tutorials by driving one Image through EventManager
 * events. A move event swaps in the hole sprite, places it at the target and sizes it, but stays
 * invisible until a show event fades alpha up. Scenarios therefore raise MoveTutorialMaskEvent
 * before ShowMaskEvent. A hide event fades out, and the full-screen event swaps in a black square
 * centred on the camera and fades it in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMask : MonoBehaviour
{
    [Header("Masks:")]
    [SerializeField] private Sprite m_maskSprite;
    [SerializeField] private Sprite m_blackSquare;

    RectTransform m_rect;
    Image m_image;

    Coroutine m_changeAlfaRoutine;

    /// <summary>
    /// Both properties look up their component on first use and cache it.
    /// </summary>
    public RectTransform Rect
    {
        get
        {
            if (m_rect == null)
            {
                m_rect = GetComponent<RectTransform>();
            }
            return m_rect;
        }
    }

    public Image Image
    {
        get
        {
            if (m_image == null)
            {
                m_image = GetComponent<Image>();
            }
            return m_image;
        }
    }

    #region MonoBehaviour functions
    void OnEnable()
    {
        EventManager.ShowMaskEvent += OnShowMask;
        EventManager.HideMaskEvent += OnHideMask;
        EventManager.MoveTutorialMaskEvent += OnMoveMask;
        EventManager.HideAllScreenEvent += HideFullScreen;
    }

    void OnDisable()
    {
        EventManager.ShowMaskEvent -= OnShowMask;
        EventManager.HideMaskEvent -= OnHideMask;
        EventManager.MoveTutorialMaskEvent -= OnMoveMask;
        EventManager.HideAllScreenEvent -= HideFullScreen;
    }
    #endregion

    public void HideFullScreen()
    {
        Image.sprite = m_blackSquare;
        Vector3 cameraPos = Camera.main.transform.position;

        // The mask keeps its own z and takes only the camera's x and y.
        cameraPos.z = transform.position.z;
        transform.position = cameraPos;
        Rect.sizeDelta = new Vector2(3000, 3000);

        OnShowMask();
    }

    private void OnMoveMask(Vector2 objPosition, Vector2 deltaSize)
    {
        Image.sprite = m_maskSprite;
        Vector3 pos = objPosition;
        pos.z = transform.position.z;
        transform.position = pos;

        Rect.sizeDelta = deltaSize;
    }

    private void OnShowMask()
    {
        // Stopping the running fade keeps two coroutines from writing alpha at once.
        if(m_changeAlfaRoutine != null)
            StopCoroutine(m_changeAlfaRoutine);
        // Always starts from 0, so a mask already shown flashes out and fades back in.
        m_changeAlfaRoutine = StartCoroutine(ChangeAlfaCoroutine(0f, 0.7f));
    }

    private void OnHideMask()
    {
        if (m_changeAlfaRoutine != null)
            StopCoroutine(m_changeAlfaRoutine);
        m_changeAlfaRoutine = StartCoroutine(ChangeAlfaCoroutine(Image.color.a, 0f));
    }

    /// <summary>
    /// Moves alpha by 0.1 per frame, so 0 to 0.7 takes seven frames; MoveTowards lands exactly on
    /// the target, so the loop ends.
    /// </summary>
    private IEnumerator ChangeAlfaCoroutine(float fromAlfa, float toAlfa)
    {
        var newClr = Image.color;
        newClr.a = fromAlfa;

        while (newClr.a != toAlfa)
        {
            newClr.a = Mathf.MoveTowards(newClr.a, toAlfa, 0.1f);
            Image.color = newClr;
            yield return null;
        }
    }
}
