/*
 * Shows where the current figure fits once the player has been idle for m_hintDelay seconds. It
 * hides the marks again on input, drawing, board motion or pause.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hint : MonoBehaviour {	
	
	private List<Vector2> m_avaliableCells = new List<Vector2>();

	[SerializeField] private float m_hintDelay;
	private float m_tapTime;
	private bool m_isHintPlaying;
	private bool m_isPause;

	private Figure m_targetFigure;
	private Sprite m_hintSprite;

	private DrawFigure m_drawFigure;

	void OnDisable()
	{
		GameController.ChangePauseStateEvent -= OnChangePauseState;
	}

	void OnEnable()
	{		
		GameController.ChangePauseStateEvent += OnChangePauseState;
		if (GameController.instance != null)
		{
			m_isPause = GameController.instance.IsPause;
		}

		m_drawFigure = Object.FindObjectOfType<DrawFigure>();

		// Disabling the component stops Update, so no hints appear.
		if (!Settings.ShowHint)
		{
			this.enabled = false;
		}
	}

	void Update () 
    {	
		if(m_isPause) {
			return;
		}

		if(Input.GetMouseButton(0)) {
			// Holding the mouse button keeps restarting the idle timer.
			m_tapTime = Time.time;
		}

        if (CanIShowHint()) {
			// The first allowed frame only searches, and the hint is drawn on a later frame. If
			// the current figure fits nowhere, an empty hold zone is flagged; otherwise the second
			// figure is tried. If nothing fits, the search repeats every frame.
			if (m_avaliableCells.Count == 0) {
		        m_targetFigure = GameController.CurrentFigure;
				m_avaliableCells = m_targetFigure.GetAvaliablePlaceOnGrid();
				if (m_avaliableCells.Count == 0) {
					if (GameController.HoldFigure == null) {
						GameHeader.instance.SetHoldZoneHint(true);
					} else {
						m_targetFigure = GameController.SecondFigure;
						m_avaliableCells = m_targetFigure.GetAvaliablePlaceOnGrid();
					}					
				}
			} else if(!m_isHintPlaying) {
				m_hintSprite = m_targetFigure.MySprite;
				ShowHint(m_avaliableCells, m_hintSprite);
			}
		} else {
			GameHeader.instance.SetHoldZoneHint(false);
			if(m_avaliableCells.Count > 0)
			{
				HideHint();				
			}
		}
    }
	
	private bool CanIShowHint()
	{
		return (m_drawFigure.DrawedCellsCount == 0 && !Grid.instance.IsMoving && Time.time > m_tapTime + m_hintDelay);
	}

    // Показать выбранный спрайт фигуры на доступных ячейках
    private void ShowHint(List<Vector2> blocks, Sprite newSprite)
    {
		for (int i = 0; i < blocks.Count; i++) {
			Grid.instance.m_grid[(int)blocks[i].x, (int)blocks[i].y].SetHintSprite(newSprite);
			Grid.instance.m_grid[(int)blocks[i].x, (int)blocks[i].y].ShowHint();
        }
		m_isHintPlaying = true;
    }

    private void HideHint()
    {
        for (int i = 0; i < m_avaliableCells.Count; i++) {
			Grid.instance.m_grid[(int)m_avaliableCells[i].x, (int)m_avaliableCells[i].y].FadeHint();
        }
		m_isHintPlaying = false;
		// Clearing the list forces a fresh search next time.
		m_avaliableCells.Clear();
    }

    void OnChangePauseState(bool pause)
    {
		m_isPause = pause;
		if (m_isPause) {
			GameHeader.instance.SetHoldZoneHint(false);
			HideHint();
		} else {
			// Resuming pushes the timer ahead, so the wait after unpausing is twice the delay; for
			// example, a 3 s delay gives 6 s.
			m_tapTime = Time.time + m_hintDelay;
		}          
    }
}
