/*
 * Flies one object to a target and then destroys it. MoveTo cancels any flight already running and
 * starts a coroutine that runs once per frame. Each frame it steps the object toward the target by
 * an amount read from the speed curve and rescales it from the size curve. Both curves are sampled
 * at a time value that grows by 0.1 per frame.
 */
using System.Collections;
using UnityEngine;

public class FlyableObject : MonoBehaviour
{
    private Coroutine m_moveRoutine;

    public void MoveTo(Vector2 endPoint, AnimationCurve speedMovement, AnimationCurve objSize)
    {
        if (m_moveRoutine != null)
        {
            // Stopping the old routine keeps two flights from fighting over the same transform.
            // The new flight starts from wherever the object currently is.
            StopCoroutine(m_moveRoutine);
        }
        m_moveRoutine = StartCoroutine(MoveToRoutine(endPoint, speedMovement, objSize));
    }

    private IEnumerator MoveToRoutine(Vector2 endPosition, AnimationCurve speedMovement, AnimationCurve objSizeCurve)
    {
        var time = 0f;
        
        var currentPosition = (Vector2) transform.position;
        Vector2 startObjSize = transform.localScale;

        while (currentPosition != endPosition)
        {
            //Scale effect
            var sizeEvaluate = objSizeCurve.Evaluate(time);
            // Scale is always relative to the scale at the start of the flight, so a curve value
            // of 1 keeps the original size.
            var objSize = new Vector2(startObjSize.x*sizeEvaluate, startObjSize.y*sizeEvaluate);
            
            // MoveTowards moves at most the curve's value per frame, so the curve must reach
            // positive values or the loop never ends. For example, a value of 0.5 covers 3 units
            // in 6 frames.
            currentPosition = Vector2.MoveTowards(currentPosition, endPosition, speedMovement.Evaluate(time));

            // Snapping to the target within 0.1 units ends the loop even when the remaining steps
            // would be tiny.
            if (Vector2.Distance(currentPosition, endPosition) < 0.1f)
            {
                currentPosition = endPosition;
            }
            
            transform.position = currentPosition;
            transform.localScale = objSize;
            time += 0.1f;
            yield return new WaitForEndOfFrame();
        }
        // The object destroys itself on arrival, so callers do not need to clean it up.
        Destroy(gameObject);
    }
}
