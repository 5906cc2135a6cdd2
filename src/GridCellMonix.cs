/*
 * Filling a Monix cell sets the Full tag and state, shows the m_fullState sprite and hides the
 * hint effect.
 */
using UnityEngine;

public class GridCellMonix : GridCell {

    [SerializeField]
    private Sprite  m_fullState;

    protected override void SetFullState() {
        tag = "Full";
		MySprite = m_fullState;
		State = GridCellState.Full;
        m_hintEffect.gameObject.SetActive(false);
    }
}
