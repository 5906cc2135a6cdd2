/*
 * A Pentas figure whose shapes are looked up by m_shapeType each time it is enabled. It starts at
 * the next-figure scale and swaps figures when clicked. While not placed, it eases both its
 * position and its scale every frame.
 */
using UnityEngine;

public class FigurePentas : Figure {
    public PentasShape m_shapeType; 

    private void OnEnable() {
        // Runs on every enable, so a change to m_shapeType takes effect at the next enable.
        Shapes = PentasFigureHolder.GetFigureShapes(m_shapeType);
	}

	protected void Start() {
		transform.localScale = Vector3.one * m_nextFigureScaleFactor;
	}

    protected override void LateUpdate() {
		if (Input.GetMouseButtonDown(0)) {
			Vector2 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(worldPosition, Vector2.zero);
			if (hit.collider != null && hit.collider.gameObject == gameObject)
			{
				GameHeader.instance.SwitchFigures();
			}
		}
        if (m_isDrawed == false) {
            transform.position = Vector3.Lerp(transform.position, InactivePosition, 0.15f);
            transform.localScale = Vector3.Lerp(transform.localScale, m_targetScale, Time.deltaTime * 15f);
            if (Vector3.Distance(transform.position, InactivePosition) < 0.05f) {
                transform.position = InactivePosition;
            }
        }
    }
}
