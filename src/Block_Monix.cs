/*
 * A single-cell figure drawn with one fixed sprite. In each LateUpdate it swaps the figures when
 * clicked, and while it is not placed it eases back to its inactive position. Its scale eases
 * toward the target only after SetBorn has turned the Animator off. Its free-place search reports
 * at most one empty cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Block_Monix : Figure {
    private bool m_wasBorn;
    private SpriteRenderer m_renderer;

    private SpriteRenderer Renderer {
        get {
            if (m_renderer == null) {
                m_renderer = GetComponent<SpriteRenderer>();
            }
            return m_renderer;
        }
    }

    protected override void LateUpdate() {
		// A click on this block's own collider swaps the figures through GameHeader.
		if (Input.GetMouseButtonDown(0)) {
			Vector2 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(worldPosition, Vector2.zero);
			if (hit.collider != null && hit.collider.gameObject == gameObject)
			{
				GameHeader.instance.SwitchFigures();
			}
		}

        if (m_isDrawed == false)
        {
            if (m_wasBorn)
                transform.localScale = Vector3.Lerp(transform.localScale, m_targetScale, Time.deltaTime * 15f);
            // Moves 15% of the remaining distance each frame and snaps into place once within 0.05
            // units, so it comes to rest exactly.
            transform.position = Vector3.Lerp(transform.position, InactivePosition, 0.15f);
            if (Vector3.Distance(transform.position, InactivePosition) < 0.05f) {
                transform.position = InactivePosition;
            }
        }
    }

    /// <summary>
    /// Scans column by column with y ascending and returns as soon as it finds one Empty cell. The
    /// list holds one entry, or none when no cell is Empty.
    /// </summary>
    public override List<Vector2> GetAvaliablePlaceOnGrid() {
        m_avaliablePlaceOnGrid.Clear();

        for (int x = 0; x < Grid.instance.m_columns; x++) {
            for (int y = 0; y < Grid.instance.m_rows; y++) {
                if (Grid.instance.m_grid[x, y].tag == "Empty") {
                    m_avaliablePlaceOnGrid.Add(new Vector2(x, y));
                    return m_avaliablePlaceOnGrid;
                }
            }
        }
        return m_avaliablePlaceOnGrid;
    }

    public override Sprite MySprite {
        get {
            return m_sprite1;
        }
    }

    /// <summary>
    /// The random and highlight sprites are the same single sprite.
    /// </summary>
    public override Sprite RandomSprite {
        get {
            return MySprite;
        }
    }

    public override Sprite HighlightSprite {
        get {
            return MySprite;
        }
    }

    public override void SetSortingLayer(string layer) {
        Renderer.sortingLayerName = layer;
    }

    public override Vector2 CenterOfFigure {
        get {
            return Renderer.bounds.center;
        }
    }
    
    public void SetBorn() {
        GetComponent<Animator>().enabled = false;
        m_wasBorn = true;
    }
}
