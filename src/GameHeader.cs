/*
 * Holds one shared header instance; Init sets up score, hold zone and next-piece preview, and
 * SwitchFigures hands swapping to the hold zone.
 */
using UnityEngine;

public class GameHeader : MonoBehaviour {
	public static GameHeader instance;

	[SerializeField] private ScoreImage m_score;
	[SerializeField] private HoldZone m_holdzone;
	[SerializeField] private NextFigureZone m_nextFigureZone;

	private void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public void Init () {
		m_score.Init ();
		m_holdzone.Init ();
		m_nextFigureZone.Init ();
	}

	public void SwitchFigures () {
		m_holdzone.SwitchFiguresIfHoldZoneAvaliable ();
	}

	public void SetHoldZoneHint (bool state) {
	}

	public void SetHoldZoneBlink (bool state) {
	}
}
