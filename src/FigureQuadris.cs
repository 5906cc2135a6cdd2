/*
 * Drives a quadris piece each frame. OnEnable loads its cell layout from QuadrisFigureHolder using
 * the serialized m_shapeType, and Start creates the backlight and shrinks the piece to the
 * next-figure scale. In LateUpdate an active piece grows to full size while its backlight snaps to
 * the rounded grid position and shows only where the grid accepts the piece. An inactive piece
 * slides back to InactivePosition.
 */
using UnityEngine;
using DG.Tweening;


public class FigureQuadris : Figure
{
    public QuadrisShape m_shapeType;

    void OnEnable()
    {
        Shapes = QuadrisFigureHolder.GetFigureShapes(m_shapeType);
    }

    protected void Start()
    {
        InstantiateBacklightFigure();
        transform.localScale = Vector3.one * m_nextFigureScaleFactor;
    }

    protected override void LateUpdate()
    {
        if (m_isDrawed)
        {
            return;
        }

        if (IsActive)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 15f);
            BacklightFigure.transform.position = Grid.RoundVec2(transform.position);

            BacklightFigure.gameObject.SetActive(Grid.instance.CanIPutTheFigure(this));
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, InactivePosition, 0.15f);
            transform.localScale = Vector3.Lerp(transform.localScale, m_targetScale, Time.deltaTime * 15f);

            if (BacklightFigure.gameObject != null)
            {
                BacklightFigure.gameObject.SetActive(false);
            }

            // The lerp only ever approaches the target, so within 0.05 the position is set exactly
            // to end the slide.
            if (Vector3.Distance(transform.position, InactivePosition) < 0.05f)
            {
                transform.position = InactivePosition;
            }
        }
    }
}
