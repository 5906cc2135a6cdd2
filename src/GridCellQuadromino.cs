/*
 * Grid cell that appears by growing its scale, with its collider off until it reaches full size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridCellQuadromino : GridCell {

	public void ShowCell()
	{
		StartCoroutine(ShowCellCoroutine());
	}

	IEnumerator ShowCellCoroutine()
	{
		m_collider.enabled = false;
		transform.localScale = Vector3.zero;
		Vector3 addScale = new Vector3(0.1f, 0.1f, 0.1f);
		yield return new WaitForSeconds(0.3f);
		// After a 0.3 s wait the scale grows by 0.1 per frame, taking about ten frames, and snaps
		// to exactly one if rounding overshoots.
		while (transform.localScale.x < 1f)
		{
			transform.localScale += addScale;
			if (transform.localScale.x >= 1f)
			{
				transform.localScale = Vector3.one;
			}
			yield return null;
		}
		m_collider.enabled = true;
	}
}
