/*
 * Base component for a playing piece made of child sprites, which can hold one of three roles:
 * Current, Next or Hold. Assigning a role picks a scale factor and a slot position from
 * FigureSpawner, works out where the pivot must rest so that the collider's centre lands on that
 * slot, and registers the piece in the matching static GameController slot. The piece can also
 * spawn a hidden half-transparent ghost copy of itself, shrink itself away, and search the grid
 * for a free placement. Subclasses supply LateUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public abstract class Figure : MonoBehaviour {
    #region inspector properties
    [SerializeField, Header("Figure Sprites")]
    protected Sprite m_sprite1;
    [SerializeField]
    protected Sprite m_sprite2;
    [SerializeField]
    protected Sprite m_highlightSprite;

    [SerializeField, Header("Gold Figure Sprites")]
    Sprite m_goldSprite1;
    [SerializeField]
    Sprite m_goldSprite2;
    [SerializeField]
    Sprite m_goldHighlightSprite;

    [SerializeField, Range(0f, 1f), Header("Figure Scales")]
    protected float m_nextFigureScaleFactor;
    [SerializeField, Range(0f, 1f)]
    protected float m_currentFigureScaleFactor;
    [SerializeField, Range(0f, 1f)]
    protected float m_holdFigureScaleFactor;
    #endregion


    #region properties
    public FigureType FigType { get; private set; }
    public BacklightFigure BacklightFigure { get; private set; }
    public Vector2 InactivePosition { get; private set; }

    public bool IsActive { get; set; }
    public bool IsGold { get; private set; }
    public Shape[] Shapes { get; protected set; }

    public virtual Sprite MySprite {
        get {
            return m_sprite1;
        }
    }
    public virtual Sprite RandomSprite {
        get {
            // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 and
            // each sprite is picked half the time.
            return Random.Range(0, 2) == 0 ? m_sprite1 : m_sprite2;
        }
    }
    public virtual Sprite HighlightSprite {
        get {
            return m_highlightSprite;
        }
    }

    BoxCollider2D m_collider;
    /// <summary>
    /// Looks up the collider on first use and caches it, so later reads skip GetComponent.
    /// </summary>
    BoxCollider2D MyCollider {
        get {
            if (m_collider == null) m_collider = GetComponent<BoxCollider2D>();
            return m_collider;
        }
    }
    protected Transform m_cacheTransform;
    public Vector3 CachePosition {
        get {
            if (m_cacheTransform == null) m_cacheTransform = transform;
            return m_cacheTransform.position;
        }
        set {
            if (m_cacheTransform == null) m_cacheTransform = transform;
            m_cacheTransform.position = value;
        }
    }

    /// <summary>
    /// The collider offset is transformed into world space, so the result follows the current
    /// scale, rotation and position of the transform.
    /// </summary>
    public virtual Vector2 CenterOfFigure {
        get {
            return transform.TransformPoint(MyCollider.offset);
        }
    }
    #endregion

    #region protected fields
    protected bool m_isDrawed;
    protected Vector3 m_targetScale;
    #endregion

    protected abstract void LateUpdate();

    #region private methods
    void OnDestroy() {
        if (BacklightFigure != null)
            Destroy(BacklightFigure.gameObject);
    }

    protected void InstantiateBacklightFigure() {
        // Clones the whole object, children included, so the ghost shows the same blocks. The
        // Figure and collider are removed so the copy runs no figure logic and takes no hits.
        // Destroy is deferred to the end of the frame.
        var backlightFigure = Instantiate(gameObject, transform.position, transform.rotation);
        backlightFigure.name = gameObject.name + "_Ghost";
        Destroy(backlightFigure.GetComponent<Figure>());
        Destroy(backlightFigure.GetComponent<BoxCollider2D>());
        BacklightFigure = backlightFigure.AddComponent<BacklightFigure>();
        BacklightFigure.GetComponent<BacklightFigure>().SetBlockLayerWithAlfa("FigureGhost", 0.5f);
        // The ghost starts hidden. OnDestroy removes it together with this figure.
        BacklightFigure.gameObject.SetActive(false);
    }

    public Vector2 GetVectorToCenter(Vector2 targetScale) {
        // Scale is swapped in only for the measurement and then restored. For example, with a
        // collider offset of (1,0), no rotation and a target scale of 0.5, the result is (0.5,0).
        var originScale = transform.localScale;
        transform.localScale = targetScale;
        var result = CenterOfFigure - (Vector2)transform.position;
        transform.localScale = originScale;
        return result;
    }

    public virtual void SetSortingLayer(string layer) {
        // Only direct children are visited, and each one is expected to carry a SpriteRenderer.
        foreach (Transform child in transform) {
            child.GetComponent<SpriteRenderer>().sortingLayerName = layer;
        }
    }

    public virtual void SetFigureType(FigureType type) {
        FigType = type;

        m_targetScale = Vector3.one * GetScaleFactorWithType(type);
        // Subtracting the centre offset makes the pivot rest where the centre meets the slot. For
        // example, a slot at (3,5) with an offset of (0.5,0.5) gives an InactivePosition of
        // (2.5,4.5).
        InactivePosition = GetPositionWithType(type) - GetVectorToCenter(m_targetScale);

        SetGameControllerFigureWithType(type);
        if (MyCollider != null) {
            // Only the Next role loses its collider. Current and Hold keep theirs enabled.
            MyCollider.enabled = type == FigureType.Next ? false : true;
        }
    }

    protected float GetScaleFactorWithType(FigureType type) {
        switch (type) {
            case FigureType.Current:
                return m_currentFigureScaleFactor;
            case FigureType.Next:
                return m_nextFigureScaleFactor;
            case FigureType.Hold:
                return m_holdFigureScaleFactor;
        }
        // Any other type falls back to scale 1. The same type gets position zero below and leaves
        // GameController unchanged.
        return 1f;
    }

    protected Vector2 GetPositionWithType(FigureType type) {
        switch (type) {
            case FigureType.Current:
                return FigureSpawner.CurrentFigurePosition;
            case FigureType.Next:
                return FigureSpawner.NextFigurePosition;
            case FigureType.Hold:
                return FigureSpawner.HoldZonePosition;
        }
        return Vector2.zero;
    }

    protected void SetGameControllerFigureWithType(FigureType type) {
        switch (type) {
            case FigureType.Current:
                GameController.CurrentFigure = this;
                break;
            case FigureType.Next:
                GameController.NextFigure = this;
                break;
            case FigureType.Hold:
                GameController.HoldFigure = this;
                break;
        }
    }
    #endregion

    /// <summary>
    /// Does the same resting-position maths as SetFigureType, but with a caller-given slot and
    /// scale. FigType and the GameController slots are left untouched.
    /// </summary>
    public void SetInactivePosition(Vector2 newInactivePosition, float scaleFactor) {
        m_targetScale = Vector3.one * scaleFactor;
        InactivePosition = newInactivePosition - GetVectorToCenter(m_targetScale);
    }

    public void ReduceFigure() {
        StartCoroutine(reduceFigure());
    }

    IEnumerator reduceFigure() {
        // Marks the figure as drawn and clears the current slot before shrinking starts.
        m_isDrawed = true;
        GameController.CurrentFigure = null;
        while (transform.localScale.x > 0f) {
            // Shrinks by 0.05 per frame, testing only x. Starting from scale 1, this takes about
            // 20 frames before the object is destroyed.
            transform.localScale -= new Vector3(0.05f, 0.05f, 0.05f);
            yield return null;
        }
        Destroy(gameObject);
    }

    protected List<Vector2> m_avaliablePlaceOnGrid = new List<Vector2>();
    /// <summary>
    /// Tries every cell that is not full as an anchor, column by column, and every Shape's offsets
    /// from it. The first shape whose points all fall on in-border, non-full cells is returned. The
    /// returned list is this shared field, so the next call clears and refills it. An empty list
    /// means no placement was found.
    /// </summary>
    public virtual List<Vector2> GetAvaliablePlaceOnGrid() {
        for (int x = 0; x < Grid.instance.m_columns; x++) {
            for (int y = 0; y < Grid.instance.m_rows; y++) {
                if (Grid.instance.m_grid[x, y].CompareTag("Full")) {
                    continue;
                }
                var possiblePlace = new Vector2(x, y);
                for (int i = 0; i < Shapes.Length; i++) {
                    // Cleared for each shape so points from a failed attempt are not counted
                    // toward the next one.
                    m_avaliablePlaceOnGrid.Clear();
                    for (int j = 0; j < Shapes[i].m_points.Count; j++) {
                        var pointOnGrid = possiblePlace + Shapes[i].m_points[j];
                        if (!Grid.InsideBorder(pointOnGrid)) {
                            break;
                        }
                        GridCell cell = Grid.instance.m_grid[(int)pointOnGrid.x, (int)pointOnGrid.y];
                        if (cell != null && (!cell.CompareTag("Full"))) {
                            m_avaliablePlaceOnGrid.Add(pointOnGrid);
                        } else {
                            break;
                        }
                    }
                    // A placement counts only when the number of collected points equals the
                    // number of child blocks.
                    if (m_avaliablePlaceOnGrid.Count == transform.childCount) {
                        return m_avaliablePlaceOnGrid;
                    }
                }
            }
        }
        m_avaliablePlaceOnGrid.Clear();
        return m_avaliablePlaceOnGrid;
    }

    #region inner types    
    [System.Serializable]
    public struct Shape {
        public string m_name;
        public List<Vector2> m_points;
    }
    #endregion
}
