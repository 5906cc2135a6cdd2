/*
 * One board square. It keeps its state, tag and sprite, registers itself in Grid.m_grid at its
 * coordinates, slides between positions through a GridCellMover and is thrown off with physics
 * when its row is cleared. Grid reads the tags to decide fullness, so the Full tag rather than the
 * State value is what counts for rows, placement and clean-field checks. It also carries the hint
 * overlay that Hint and the tutorial drive.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Collider2D))]
public class GridCell : MonoBehaviour
{
    [SerializeField] public Sprite m_emptyState;
    [SerializeField] private float m_speedMovement;
    [SerializeField] private float m_delayBeforeMovement; //задержка перед при движении
    [SerializeField] protected HintEffectSquare m_hintEffect;
    

    /// <summary>
    /// Raised when the top-right cell stops moving; Grid uses it to clear IsMoving.
    /// </summary>
    public static System.Action StopGridEvent;

    protected Collider2D m_collider;
    protected Rigidbody2D m_rb2D;
    protected GridCellMover cellMover;

    /// <summary>
    /// Null until the first SetGridCoordinates call, so GridCoordinates must not be read before
    /// then.
    /// </summary>
    private int[] m_gridCoordinates;

    public GridCellState State { get; protected set; }
    public bool IsGold { get; protected set; }
    protected SpriteRenderer Renderer { get; set; }

    public Sprite MySprite {
        get { return Renderer.sprite; }
        set { Renderer.sprite = value; }
    }

    public Vector2 GridCoordinates {
        get { return new Vector2(m_gridCoordinates[0], m_gridCoordinates[1]); }
    }

    void OnEnable()
    {
        m_collider = GetComponent<Collider2D>();
        Renderer = GetComponent<SpriteRenderer>();
        m_rb2D = GetComponent<Rigidbody2D>();

        // A new mover is built on every enable with the current inspector speed and delay.
        cellMover = new GridCellMover(transform, m_speedMovement, m_delayBeforeMovement);

        cellMover.StopMovementEvent += OnStopMovement;
    }

    void OnDisable()
    {
        cellMover.StopMovementEvent -= OnStopMovement;
    }

    // Задать координаты ячейки в гриде
    public void SetGridCoordinates(int x, int y)
    {
        // The first call only writes. Later calls first empty the old slot, so the cell never sits
        // in two slots.
        if (m_gridCoordinates == null) {
            m_gridCoordinates = new int[2] { 0, 0 };
        } else {
            Grid.instance.m_grid[m_gridCoordinates[0], m_gridCoordinates[1]] = null;
        }
        m_gridCoordinates[0] = x;
        m_gridCoordinates[1] = y;
        Grid.instance.m_grid[x, y] = this;
    }

    // Перемещение ячейки в заданные координаты
    public void MoveTo(Vector2 blockPosition)
    {
        // The collider stays off while moving and comes back in OnStopMovement.
        m_collider.enabled = false;
        StartCoroutine(cellMover.MoveTo(blockPosition));
    }

    public void SetState(GridCellState state)
    {
        switch(state) {
            case GridCellState.Empty: {
                SetEmptyState();
                break;
            }
            case GridCellState.Full: {
                SetFullState();
                break;
            }
            case GridCellState.Drawed: {
                SetDrawedState();
                break;
            }
            case GridCellState.Gold: {
                SetGoldState();
                break;
            }
            default: {
                break;
            }
        }
    }

    virtual protected void SetFullState()
    {
        tag = "Full";
        State = GridCellState.Full;
        // Needs DragFigure or CurrentFigure to be set; a random sprite of the dragged figure takes
        // priority.
        MySprite = GameController.DragFigure!=null? GameController.DragFigure.RandomSprite : GameController.CurrentFigure.RandomSprite;
        m_hintEffect.gameObject.SetActive(false);
    }

    protected void SetEmptyState()
    {
        tag = "Empty";
        State = GridCellState.Empty;
        MySprite = m_emptyState;
        // Empty cells show the hint overlay object; full ones hide it.
        m_hintEffect.gameObject.SetActive(true);
    }

    protected void SetDrawedState()
    {
        tag = "Drawed";
        State = GridCellState.Drawed;
        MySprite = GameController.CurrentFigure.HighlightSprite;
        // Unlike the other states, this one leaves the hint overlay as it was.
        Renderer.color = Color.white;
    }

    protected void SetGoldState()
    {
        // Reuses the full state, so the tag stays Full and grid checks treat gold as filled; only
        // State and IsGold differ.
        SetFullState();
        State = GridCellState.Gold;
        IsGold = true;
    }

    public void ShowTutorialBlink(bool isPlay)
	{
        if (isPlay) {
            m_hintEffect.TutorialBlinkOn();
        } else {
            m_hintEffect.TutorialBlinkOff();
        }
    }

    public void SetHintSprite(Sprite sprite)
    {
        m_hintEffect.Renderer.sprite = sprite;
    }

    public void SetHintAlfa(float alfa)
    {
        m_hintEffect.SetAlfa(alfa);
    }

    public void FadeHint()
    {
        m_hintEffect.HintOff();
    }

    public void ShowHint()
    {
        m_hintEffect.HintOn();
    }

    public void FallDown()
    {
        // Cancels any pending slide before physics takes over.
        StopAllCoroutines();
        // The cell becomes a dynamic body with a random spin of up to 0.3 and an upward kick with
        // x between -1 and 1 and y of 1.8. The Figure sorting layer then draws it above the board.
        m_rb2D.isKinematic = false;
        m_rb2D.AddTorque(Random.Range(-0.3f, 0.3f), ForceMode2D.Impulse);
        Vector2 forceVector = new Vector2(Random.Range(-1f, 1f), 1.8f);
        m_rb2D.AddForce(forceVector, ForceMode2D.Impulse);
        Renderer.sortingLayerName = "Figure";
    }

    private void OnStopMovement()
    {
        m_collider.enabled = true;
        // Only the cell at the top-right corner reports the whole grid as stopped.
        if(GridCoordinates.x == Grid.instance.m_columns - 1 && GridCoordinates.y == Grid.instance.m_rows - 1) {
            DelegateExtensions.SafeInvoke(StopGridEvent);
        }
    }
}
