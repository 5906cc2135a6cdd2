/*
 * Turns mouse or touch input into figure dragging. A press raycasts for a figure and stores it in
 * the shared GameController.DragFigure. Once the button has been held for 0.2 s, each frame moves
 * the figure under the pointer and swaps it with the other header slot when it is dragged near
 * that slot. On release, a quick tap switches figures; otherwise the figure is offered to the grid
 * and then released. A release with no figure held is tested as a swipe across the top of the
 * screen.
 */
using UnityEngine;

public class DragFigure : MonoBehaviour
{
    public LayerMask figureLayer;

    protected Vector2 m_startTouchPosition;
    /// <summary>
    /// Measured in screen pixels, because it is compared with distances between raw
    /// Input.mousePosition values.
    /// </summary>
    protected float m_swipeDistance = 80;
    protected float m_pressedTime;
    /// <summary>
    /// Pixel height above which a swipe counts. Start sets it to 80% of the camera height, so a
    /// 1920-pixel screen gives 1920 - 384 = 1536, the top fifth.
    /// </summary>
    protected float m_minHeightForSwipe;

    protected Camera m_cacheCamera;

    protected Vector2 TouchPosition
    {
        get
        {
            // Depends on m_cacheCamera having been set in Start. The z of the converted point is
            // dropped when it is narrowed to Vector2.
            return m_cacheCamera.ScreenToWorldPoint(Input.mousePosition);
        }
    }


    private void Start()
    {
        m_minHeightForSwipe = Camera.main.pixelHeight - Camera.main.pixelHeight * 0.2f;
        m_cacheCamera = Camera.main;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            TryTapOnFigure();
        }
        else if (Input.GetMouseButton(0) && GameController.DragFigure != null)
        {
            // Dragging starts only 0.2 s after the press, so a release before then ends the drag
            // without the figure ever having moved.
            if (Time.time < m_pressedTime + 0.2f) return;
            MoveDragFigure();
            CheckFiguresPositionsAndSwitchIfNeed();
        }
        else if (Input.GetMouseButtonUp(0) && GameController.DragFigure != null)
        {
            // A release within 0.1 s counts as a tap and switches figures instead of placing one.
            // ReleaseFigure has to run last because it clears DragFigure, which both calls read.
            if (!TrySwitchFiguresOnClick()) TryPurFigureOnGrid();
            ReleaseFigure();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            TrySwipInHeader();
        }
    }

    //Try to take and move figure
    protected void TryTapOnFigure()
    {
        // Recorded on every press, hit or not, so TrySwipInHeader can measure how far the gesture
        // travelled.
        m_startTouchPosition = Input.mousePosition;

        // A zero direction makes this a point test at the touch position, limited to the figure
        // layer.
        RaycastHit2D hit = Physics2D.Raycast(TouchPosition, Vector2.zero, 10, figureLayer.value);
        if (hit.collider != null)
        {
            GameController.DragFigure = hit.collider.gameObject.GetComponent<Figure>();
            GameController.DragFigure.SetSortingLayer("Figure");
            m_pressedTime = Time.time;
        }
    }

    //Swap figures by swip on header 
    protected void TrySwipInHeader()
    {
        if (Vector2.Distance(m_startTouchPosition, Input.mousePosition) > m_swipeDistance)
        {
            // Both the start and the end of the gesture must lie in the top band of the screen.
            if (Input.mousePosition.y > m_minHeightForSwipe && m_startTouchPosition.y > m_minHeightForSwipe)
            {
                GameHeader.instance.SwitchFigures();
            }
        }
    }

    protected bool TrySwitchFiguresOnClick()
    {
        if (Time.time < m_pressedTime + 0.1f)
        {
            GameHeader.instance.SwitchFigures();
            return true;
        }
        return false;
    }

    //swap figures if drag into them
    protected void CheckFiguresPositionsAndSwitchIfNeed()
    {
        if(GameController.DragFigure.FigType == FigureType.Hold)
        {
            // The swap triggers when the figure's centre comes within 0.75 world units of the
            // other slot. Only Hold and Next figures are checked.
            if (Vector2.Distance(GameController.DragFigure.CenterOfFigure, FigureSpawner.CurrentFigurePosition) < 0.75)
            {
                GameHeader.instance.SwitchFigures();
                return;
            }
        }
        else if(GameController.DragFigure.FigType == FigureType.Next)
        {
            if (Vector2.Distance(GameController.DragFigure.CenterOfFigure, FigureSpawner.HoldZonePosition) < 0.75)
            {
                GameHeader.instance.SwitchFigures();
                return;
            }
        }
    }

    protected virtual void TryPurFigureOnGrid()
    {
        if (Grid.instance.CanIPutTheFigure(GameController.DragFigure))
        {
            Grid.instance.PlayerMove(GameController.DragFigure.BacklightFigure.GetBlockPositions());
        }
    }

    protected void ReleaseFigure()
    {
        // Restores the ghost sorting layer and clears the shared reference, so the held-button
        // branch stops running on later frames.
        GameController.DragFigure.SetSortingLayer("FigureGhost");
        GameController.DragFigure.IsActive = false;
        GameController.DragFigure = null;
    }

    protected void MoveDragFigure()
    {
        if (GameController.DragFigure.IsActive == false) GameController.DragFigure.IsActive = true;
        // Pointer position minus the figure's GetVectorToCenter offset, raised one world unit on y
        // so the figure is drawn above the pointer.
        GameController.DragFigure.CachePosition = this.TouchPosition - GameController.DragFigure.GetVectorToCenter(Vector2.one) + new Vector2(0f, 1f);
    }



}
