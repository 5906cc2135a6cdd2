/*
 * Animates the tutorial hand. MoveThroughPoints starts an endless loop: the hand appears on the
 * first point, plays press-and-hold, fades in and turns on its trail. It then drags through each
 * point, releases and fades out, repeating until StopMovement or Hide. MoveHandOnTutorialStep
 * events can instead jump the visible hand to one spot or play a click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandTutorial : MonoBehaviour
{
	/// <summary>
	/// The first instance wins; later ones destroy their own object.
	/// </summary>
	public static HandTutorial instance;

	[SerializeField] private float m_moveSpeed;
	[SerializeField] private SpriteRenderer m_handRenderer;
	[SerializeField] private Animator m_animator;
	[SerializeField] private ParticleSystem m_tailEffect;

	private Coroutine m_moveRoutine;
    private Color m_color;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    void OnEnable()
    {
		MoveHandOnTutorialStep.MoveHandEvent 	+= OnMoveHandEvent;
		MoveHandOnTutorialStep.ShowClickEvent 	+= OnShowClickEvent;
	}
    

    void OnDisable()
    {
		SetTailActive(false);
        MoveHandOnTutorialStep.MoveHandEvent 	-= OnMoveHandEvent;
		MoveHandOnTutorialStep.ShowClickEvent 	-= OnShowClickEvent;
    }


    public void MoveThroughPoints(List<Vector2> points)
    {
        // Only one loop runs at a time; a new path replaces the old one, and the old loop's moves
        // and fades stop with it.
        if (m_moveRoutine != null)
            StopAllCoroutines();
		m_moveRoutine = StartCoroutine(Movement(points));
    }

    public void StopMovement()
    {
        // Also stops the fades and leaves alpha wherever it was; Hide then forces it to 0.
        StopAllCoroutines();
        SetTailActive(false);
    }

	IEnumerator Movement(List<Vector2> points)
    {
        // Never ends by itself. Points must hold at least one entry, because points[0] is read on
        // every pass.
        while(true) {			
			m_animator.SetTrigger("Idle");
			transform.position = points[0];
			ClickAndHold();
			yield return StartCoroutine(SmoothShow());
			SetTailActive(true);
			yield return new WaitForSeconds(0.15f);
			yield return StartCoroutine(MoveThrough(points));
			yield return new WaitForSeconds(0.15f);
			SetTailActive(false);
			StopHold();
			yield return StartCoroutine(SmoothFade());
		}
    }

    IEnumerator MoveThrough(List<Vector2> points)
    {
        int counter = 0;
        transform.position = points[0];
        // Moves at m_moveSpeed units per second toward the next point and snaps to it within 0.05
        // units; a single point means no movement.
        while (counter < points.Count - 1) {
			transform.position = Vector2.MoveTowards(transform.position, points[counter + 1], Time.deltaTime * m_moveSpeed);
            if (Vector2.Distance(transform.position, points[counter + 1]) < 0.05f) {
                transform.position = points[counter + 1];
                ++counter;
            }
            yield return null;
        }
    }

    IEnumerator SmoothFade()
    {
        StopCoroutine(SmoothShow());
        float alfa = m_handRenderer.color.a;
        WaitForSeconds delay = new WaitForSeconds(0.01f);
        // Drops alpha by 0.05 per step every 0.01 s, so fading from full opacity takes about 20
        // steps.
        while (alfa > 0f) {
            alfa -= 0.05f;
            SetHandAlfa(alfa);
            yield return delay;
        }
    }

    IEnumerator SmoothShow()
    {
        StopCoroutine(SmoothFade());
        float alfa = 0f;
        WaitForSeconds delay = new WaitForSeconds(0.01f);
        // Ramps alpha from 0 up to about 1 in steps of 0.05.
        while (alfa <= 1f) {
            SetHandAlfa(alfa);
            alfa += 0.05f;
            yield return delay;
        }
    }

    void SetHandAlfa(float alfa)
    {
        // Keeps the renderer's colour and changes only its alpha.
        m_color = m_handRenderer.color;
        m_color.a = alfa;
        m_handRenderer.color = m_color;
    }

	private void SetTailActive(bool state)
	{
		// The trail effect is optional.
		if (m_tailEffect != null)
		{
            if (state) {
                m_tailEffect.gameObject.SetActive(true);
            } else {
                m_tailEffect.gameObject.SetActive(false);
            }
		}			
	}

	void OnMoveHandEvent(Vector2 position)
	{
		// Shows the hand at full opacity at once, without the fade.
		SetHandAlfa(1f);
		transform.position = position;
	}

	public void Hide()
	{
		StopMovement();
		SetHandAlfa(0f);
	}

	public void SetClick(bool state)
	{
		m_animator.SetBool("Click", state);
	}

	public void ClickAndHold()
	{
		m_animator.SetTrigger("ClickAndHold");
	}

	public void StopHold()
	{
		m_animator.SetTrigger("StopHold");
	}

	void OnShowClickEvent()
	{
		SetClick(true);
	}
}
