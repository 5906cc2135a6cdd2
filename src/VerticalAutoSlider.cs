/*
 * Moves a vertical ScrollRect by code. GoTo slides the view to a normalized position (1 the top,
 * 0 the bottom) or to the item of the content that holds a given RectTransform, at m_speed
 * normalized units a second. ResetPosition jumps to the top at once. OnValueChanged is raised in
 * every frame where the scroll position changed, whether code or the player moved it.
 * SetInputInteractable turns the player's scrolling on or off.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class VerticalAutoSlider : MonoBehaviour
{
    #region Inspector Fields

    [SerializeField] private float m_speed = 3f;

    #endregion

    public event Action OnValueChanged;

    private ScrollRect m_scrollRect;
    private Vector2 m_lastPosition;
    private Coroutine m_moveRoutine;

    private ScrollRect MyScrollRect
    {
        get
        {
            if (m_scrollRect == null)
            {
                m_scrollRect = GetComponent<ScrollRect>();
            }

            return m_scrollRect;
        }
    }

    private void LateUpdate()
    {
        if (MyScrollRect.normalizedPosition != m_lastPosition)
        {
            m_lastPosition = MyScrollRect.normalizedPosition;
            OnValueChanged.SafeInvoke();
        }
    }

    #region Public Methods

    public void GoTo(float normalizedPosition)
    {
        StopMoving();
        m_moveRoutine = StartCoroutine(MoveTo(Mathf.Clamp01(normalizedPosition)));
    }

    /// <summary>
    /// Slides to the content's item that is target or holds it. Item k of n is centred at
    /// 1 - k / (n - 1), the first item at the top.
    /// </summary>
    public void GoTo(RectTransform target)
    {
        var content = MyScrollRect.content;
        Transform item = target;
        while (item != null && item.parent != content)
        {
            item = item.parent;
        }

        if (item == null || content.childCount < 2)
        {
            GoTo(1f);
            return;
        }

        int index = 0;
        while (content.GetChild(index) != item)
        {
            index++;
        }

        GoTo(1f - (float)index / (content.childCount - 1));
    }

    public void ResetPosition()
    {
        StopMoving();
        SetVerticalPosition(1f);
    }

    public void SetInputInteractable(bool interactable)
    {
        MyScrollRect.enabled = interactable;
    }

    #endregion

    #region Private Methods

    private IEnumerator MoveTo(float target)
    {
        while (MyScrollRect.normalizedPosition.y != target)
        {
            SetVerticalPosition(Mathf.MoveTowards(MyScrollRect.normalizedPosition.y, target, m_speed * Time.deltaTime));
            yield return null;
        }

        m_moveRoutine = null;
    }

    private void StopMoving()
    {
        if (m_moveRoutine != null)
        {
            StopCoroutine(m_moveRoutine);
            m_moveRoutine = null;
        }
    }

    private void SetVerticalPosition(float y)
    {
        MyScrollRect.normalizedPosition = new Vector2(MyScrollRect.normalizedPosition.x, y);
    }

    #endregion
}
