/*
 * The task box that drops into the reveal scene. Its first 2D collision raises BoxOnGroundEvent.
 * After a delay it plays the explosion and light particles and swaps the closed sprite for the
 * open one. Shake and GoOut only fire animator triggers.
 */
using System;
using UnityEngine;

public class TasksBox : MonoBehaviour 
{
	[Header("Sprites:")]
	[SerializeField] private SpriteRenderer m_openBox;
	[SerializeField] private SpriteRenderer m_closeBox;
	[SerializeField] private Sprite[] m_openStateSprites;
	[SerializeField] private Sprite[] m_closeStateSprites;
	[SerializeField, Space] private ParticleSystem m_whiteExplosion;
	[SerializeField] private ParticleSystem[] m_lights;
	[SerializeField] private Transform m_startTaskPoint;
	[SerializeField] private Animator m_animator;

	public Vector3 StartTaskPosition { get { return m_startTaskPoint.position; } }

	public Action BoxOnGroundEvent;
	private bool m_isCollisioned = false;

	void OnCollisionEnter2D(Collision2D collision)
	{
		// Only the first contact counts, so bounces on the ground don't raise the event or replay
		// effects again.
		if (m_isCollisioned)
			return;

		m_isCollisioned = true;
		BoxOnGroundEvent.SafeInvoke();
		this.Invoke(StartEffects, 0.5f);
	}

	private void StartEffects()
	{
		m_whiteExplosion.Play();
		for (int i = 0; i < m_lights.Length; i++)
			m_lights[i].Play();

		m_openBox.gameObject.SetActive(true);
		m_closeBox.gameObject.SetActive(false);
	}

	public void Shake() => m_animator.SetTrigger("Shake");

	public void GoOut() => m_animator.SetTrigger("GoOut");
}
