/*
 * Wraps a cell's hint overlay: animator triggers show and fade the hint, and a Blink bool drives
 * tutorial flashing.
 */
using UnityEngine;

public class HintEffectSquare : MonoBehaviour
{
    private Animator m_animator;
	private SpriteRenderer m_renderer;
    
    void OnEnable()
    {
        m_animator = GetComponent<Animator>();
    }

	public SpriteRenderer Renderer
	{
		get 
		{
			// Fetched on first use and cached.
			if (m_renderer == null)
			{
				m_renderer = GetComponent<SpriteRenderer>();
			}
			return m_renderer;
		}
	}

	public void SetAlfa(float alfa)
	{
		// Resets the tint to white and keeps only the given alpha.
		Color color = Color.white;
		color.a = alfa;
		Renderer.color = color;
	}

    public void HintOff()
    {
        m_animator.SetTrigger("HintOff");
    }

    public void HintOn()
    {
        m_animator.SetTrigger("HintOn");
    }

    public void TutorialBlinkOn()
    {
        m_animator.SetBool("Blink", true);
    }

	public void TutorialBlinkOff()
    {
        m_animator.SetBool("Blink", false);
    }
}
