/*
 * Slides a transform toward a target inside a coroutine that the owning cell starts, then raises
 * StopMovementEvent when the target is reached.
 */
using System.Collections;
using UnityEngine;

public class GridCellMover
{
    private Transform m_transform;
    private float m_speedMovement;
    private float m_delayBeforeMovement; //задержка перед при движении
    public System.Action StopMovementEvent;

    public GridCellMover(Transform transform, float speedMovement, float delayBeforeMovement)
    {
        m_transform = transform;
        m_speedMovement = speedMovement;
        m_delayBeforeMovement = delayBeforeMovement;
    }

    public IEnumerator MoveTo(Vector2 targetPos)
    {
        yield return new WaitForSeconds(m_delayBeforeMovement);
        // Each frame covers deltaTime × speed of the remaining gap, so the motion eases out; for
        // example, speed 10 at 0.02 s per frame closes 20% of the gap per frame. Within 0.03 units
        // it snaps to the target.
        while (Vector2.Distance(m_transform.position, targetPos) > 0.03f) {
            Vector3 movePosition = Vector3.Lerp(m_transform.position, targetPos, Time.deltaTime * m_speedMovement);
            // Z is kept so the stacking order set by the grid survives the move.
            movePosition.z = m_transform.position.z;
            m_transform.position = movePosition;
            yield return null;
        }
        Vector3 finishPoint = targetPos;
        finishPoint.z = m_transform.position.z;
        m_transform.position = finishPoint;
        DelegateExtensions.SafeInvoke(StopMovementEvent);
    }
}
