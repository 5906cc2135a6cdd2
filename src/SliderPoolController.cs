/*
 * Lets a fixed set of rows stand in for a longer list inside a ScrollRect. SetContentSize sizes
 * the content for the item count and hides spare rows, and SetElementsToBegin lays the rows out
 * from index 0. While scrolling, OnScrollRectMoving moves a row that has passed above m_maxPoint
 * to the bottom, or one below m_minPoint to the top, and gives it a new item index. Each time a
 * row gets an index, ShowItemEvent is raised with that index and the row so a listener can fill
 * it. m_contentChilds is kept in top-to-bottom screen order, and CurrentIndexItem is the item
 * index of the topmost row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class, which controls <see cref="TaskSection"/> slider
/// <br>Component, which may be used for ScrollRect pool</br>
/// </summary>
public class SliderPoolController : MonoBehaviour
{
    // Serialized fields
    [SerializeField, Header("Padding")] private int m_top = 0;

    [SerializeField] private int m_bottom = 0;

    [SerializeField] private int m_spacing = 0;

    [SerializeField] private ScrollRect m_ScrollRect = null;

    [Header("Boarder")]
    [SerializeField] private RectTransform m_maxPoint = null;

    [SerializeField] private RectTransform m_minPoint = null;

    // Private fields
    private Vector2 m_previousContentPos;

    /// <summary>
    /// Rows are reordered at runtime so list order always matches screen order; index 0 is the top
    /// row.
    /// </summary>
    [Header("Content")]
    [SerializeField] private List<SliderElemet> m_contentChilds = null;

    // Class properties
    public int ItemsCount
    {
        get;
        private set;
    } = 0;
    
    /// <summary>
    /// Property, which returns filed currentIndexItem
    /// </summary>
    public int CurrentIndexItem
    {
        get;
        private set;
    } = 0;


    // Events
    public System.Action<int, RectTransform> ShowItemEvent = null;

    /// <summary>
    /// Property, which returns filed itemHeighyt
    /// </summary>
    public int ItemHeight
    {
        get
        {
            // Row height comes from the first row alone, so all spacing and positions use that one
            // value; with no rows it is 0.
            return m_contentChilds.Count > 0 ? (int)m_contentChilds[0].Rect.sizeDelta.y : 0;
        }
    }

    /// <summary>
    /// Property, which returns filed scollRect
    /// </summary>
    public ScrollRect MyScrollRect
    {
        get
        {
            return m_ScrollRect;
        }
    }

    /// <summary>
    /// Method, which changes size of content
    /// </summary>
    /// <param name="itemsCount">Count of elments, which must be in slider</param>
    public void SetContentSize(int itemsCount)
    {
        ItemsCount = itemsCount;

        // Content height counts the heights of all rows, the gaps between them and the padding.
        // Example: 10 items, height 100, spacing 10, top and bottom 20 give 1000 + 90 + 40 = 1130.
        int spacing = ItemsCount == 0 ? 0 : (ItemsCount - 1) * m_spacing;
        int toBeSizeY = ItemHeight * ItemsCount + m_top + m_bottom + spacing;

        m_ScrollRect.content.sizeDelta = new Vector2(m_ScrollRect.content.sizeDelta.x, toBeSizeY);
        // Resets the reference point, so the next OnScrollRectMoving measures movement from the
        // resized content.
        m_previousContentPos = m_ScrollRect.content.localPosition;

        SetElementsActiveState();
    }

    /// <summary>
    /// Method, which is used to disable unwanted childs.
    /// </summary>
    private void SetElementsActiveState()
    {
        for (int i = 0; i < m_contentChilds.Count; i++)
        {
            // Rows beyond the item count are hidden, and the refresh passes skip inactive rows.
            m_contentChilds[i].gameObject.SetActive(i < ItemsCount);
        }
    }

    /// <summary>
    /// Method, which resets content position.
    /// </summary>
    public void ResetContentPosition()
    {
        // x 0.5 and y 1 put the view at the top of the content.
        m_ScrollRect.normalizedPosition = new Vector2(0.5f, 1);
    }

    /// <summary>
    /// Method, which is used to correct elements poson
    /// </summary>
    public void SetElementsToBegin()
    {
        // Call after SetContentSize. Rows take item indexes 0..rows-1 in list order, and only
        // active rows raise ShowItemEvent.
        CurrentIndexItem = 0;

        for (int i = 0; i < m_contentChilds.Count; i++)
        {
            Vector2 anchorPos = m_contentChilds[i].Rect.anchoredPosition;
            anchorPos.y = GetYPositionByIndex(i);
            m_contentChilds[i].Rect.anchoredPosition = anchorPos;

            m_contentChilds[i].ItemIndex = i;

            if (m_contentChilds[i].gameObject.activeSelf)
            {
                ShowItemEvent.SafeInvoke(i, m_contentChilds[i].Rect);
            }
        }
    }

    /// <summary>
    /// Method, which is used to correct position of elements relatively each
    /// other.
    /// <br>When scroll rect is moving recalculate its positions</br>
    /// <br>If elment is on fortier</br>
    /// </summary>
    public void RefreshElements()
    {
        for (int i = 0; i < m_contentChilds.Count; i++)
        {
            var item = m_contentChilds[i];

            if(!item.gameObject.activeSelf)
            {
                continue;
            }

            // A row whose index now lies past the item count is shifted back by the pool size and
            // moved to the front, and the top index drops by one. Example: 4 rows and 5 items turn
            // index 6 into 2.
            int tmpIndex = item.GetComponent<SliderElemet>().ItemIndex;

            if(tmpIndex >= ItemsCount)
            {
                tmpIndex -= m_contentChilds.Count;
                item.GetComponent<SliderElemet>().ItemIndex = tmpIndex;
                m_contentChilds.Remove(item);
                m_contentChilds.Insert(0, item);
                CurrentIndexItem--;
            }

            Vector2 anchorPos = item.Rect.anchoredPosition;
            anchorPos.y = GetYPositionByIndex(tmpIndex);
            item.Rect.anchoredPosition = anchorPos;
            
            ShowItemEvent.SafeInvoke(tmpIndex, item.Rect);
        }

        // Ends with a bottom check, so a row left below m_minPoint is moved to the top.
        TryToRemoveBottomElement();
    }

    /// <summary>
    /// Method, which calculates height position by index
    /// </summary>
    /// <param name="index">Index of element </param>
    private int GetYPositionByIndex(int index)
    {
        // Rows stack downward from the top padding. Example: index 2 with top 20, spacing 10 and
        // height 100 sits at -(20 + 110*2) = -240.
        int addedHeight = m_top + (m_spacing + ItemHeight) * index;
        return -addedHeight;
    }    

    /// <summary>
    /// Method, which corrects element position relatively scroll rect direction moves.
    /// </summary>
    public void OnScrollRectMoving()
    {
        // Positions outside 0..1 occur while the content is pulled past an end; then no row is
        // moved and the reference point is not updated.
        if(m_ScrollRect.normalizedPosition.y > 1f || m_ScrollRect.normalizedPosition.y < 0f)
        {
            return;
        }

        Vector2 curPos = m_ScrollRect.content.localPosition;
        Vector2 difPos = curPos - m_previousContentPos;
        
        m_previousContentPos = curPos;

        // Content moving up means later items are coming into view, so the top row may be
        // recycled; moving down, the bottom row may be.
        if (Vector2.Dot(difPos, Vector2.up) > 0)
        {
            TryToRemoveTopElement();
        }
        else if (Vector2.Dot(difPos, Vector2.up) < 0)
        {
            TryToRemoveBottomElement();
        }
    }

    /// <summary>
    /// Method, which removes child if it is out of visible area.
    /// </summary>
    private void TryToRemoveBottomElement()
    {
        // At most one row is moved per call.
        SliderElemet lastElement = m_contentChilds.Last();
        Vector2 lastElementPos = lastElement.Rect.position;

        if(lastElementPos.y < m_minPoint.position.y)
        {
            // The new top index is one before the current top; at 0 there is nothing earlier, so
            // the counter is restored and nothing moves.
            CurrentIndexItem--;

            if (CurrentIndexItem < 0)
            {
                CurrentIndexItem = 0;
                return;
            }

            lastElement.Rect.anchoredPosition = new Vector2(0, GetYPositionByIndex(CurrentIndexItem));
            m_contentChilds.Remove(lastElement);
            m_contentChilds.Insert(0, lastElement);

            lastElement.GetComponent<SliderElemet>().ItemIndex = CurrentIndexItem;

            ShowItemEvent.SafeInvoke(CurrentIndexItem, lastElement.Rect);
        }
    }

    /// <summary>
    /// Method, which removes child if it is out of visible area.
    /// </summary>
    private void TryToRemoveTopElement()
    {
        SliderElemet firstElemet = m_contentChilds.First();

        if(m_contentChilds.First().Rect.position.y > m_maxPoint.position.y)
        {
            // Stops when the item after the current last row would be past the end. Example: top
            // 3, 4 rows and 7 items give 3+4 >= 7, so the row stays.
            if (CurrentIndexItem + m_contentChilds.Count >= ItemsCount)
            {
                return;
            }

            // The row takes index CurrentIndexItem + rows, the item just below the current last
            // row, and then the top index advances by one.
            firstElemet.GetComponent<SliderElemet>().ItemIndex = CurrentIndexItem + m_contentChilds.Count;
            firstElemet.Rect.anchoredPosition = new Vector2(0, GetYPositionByIndex(CurrentIndexItem + m_contentChilds.Count));

            m_contentChilds.Remove(firstElemet);
            m_contentChilds.Add(firstElemet);
            
            ShowItemEvent.SafeInvoke(CurrentIndexItem + m_contentChilds.Count, firstElemet.Rect);

            CurrentIndexItem++;
        }
    }  
}
