/*
 * Drives a piece on a hex-style grid. OnEnable loads the shape variants for m_shapeType. While the
 * piece is not drawn, LateUpdate swaps figures through GameHeader on a click on its collider and
 * eases it toward InactivePosition and m_targetScale. GetAvaliablePlaceOnGrid scans the grid row
 * by row and returns the first set of free cells that the whole shape covers.
 */
using System.Collections.Generic;
using UnityEngine;

public class FigureHexus : Figure
{
	public HexusShape m_shapeType;

	private void OnEnable()
	{
		Shapes = HexusFigureHolder.GetFigureShapes(m_shapeType);
	}

	protected void Start()
	{
		transform.localScale = Vector3.one * m_nextFigureScaleFactor;
	}

	protected override void LateUpdate()
	{
		if (Input.GetMouseButtonDown(0))
		{
			//touch controll
			Vector2 rayPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// A zero-direction 2D raycast returns the collider under the clicked point.
			RaycastHit2D hit = Physics2D.Raycast(rayPos, Vector2.zero);

			if (hit.collider != null)
			if (hit.collider.gameObject == gameObject)
				GameHeader.instance.SwitchFigures();
		}

		if (!m_isDrawed)
		{
			// Each frame the piece moves 15% of the remaining distance, and it snaps into place
			// once it is within 0.05.
			transform.position = Vector3.Lerp(transform.position, InactivePosition, 0.15f);
			transform.localScale = Vector3.Lerp(transform.localScale, m_targetScale, Time.deltaTime * 15);

			if (Vector3.Distance(transform.position, InactivePosition) < 0.05f)
				transform.position = InactivePosition;
		}
	}

	public override List<Vector2> GetAvaliablePlaceOnGrid()
	{
		List<Vector2> availableList = new List<Vector2>();

		for (int y = 0; y < Grid.instance.m_rows; y++)
		{
			for (int x = 0; x < Grid.instance.m_columns; x++)
			{
				//пропускаем ячейку, если она уже занята
				if (Grid.instance.m_grid[x, y].tag == "Full")
					continue;

				Vector2 startPoint = new Vector2(x, y);
				// The list is reused, so a partial match from the previous start cell must not
				// carry over.
				availableList.Clear();

				// The variant depends on column parity: x = 4 uses Shapes[0] and x = 5 uses
				// Shapes[1].
				int index = (x % 2 == 0) ? 0 : 1;

				for (int i = 0; i < Shapes[index].m_points.Count; i++)
				{
					var coords = startPoint + Shapes[index].m_points[i];

					if (!Grid.InsideBorder(coords))
						break;

					GridCell cell = Grid.instance.m_grid[(int)coords.x, (int)coords.y];

					if (cell != null && cell.tag != "Full")
						availableList.Add(coords);
					else
						break;
				}

				// A fit means every child block found a free cell. Four children need four matched
				// points.
				if (availableList.Count == transform.childCount)
					return availableList;
			}
		}

		// An empty list signals no fit, and callers compare its count with childCount.
		availableList.Clear();
		return availableList;
	}
}
