/*
 * Shows one shared floating text at a world position by enabling the text, setting it and firing
 * the Show trigger. OnEnable hides the text, so nothing is visible until Show is called. The
 * Transform overload first reparents the pop-up under the target and then calls the position
 * overload with that target's position.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class, tih is used to display pop-up texts while player play games.
/// </summary>
public class PopUpText : MonoBehaviour
{
    // Serialized fields
    [SerializeField] private Text m_text = null;

    [SerializeField] private Animator m_animator = null;

    // Static fields
    public static PopUpText instance = null;

    // Instantiate instance in awake
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Unlike the GameUIController singleton, a duplicate here destroys its whole
            // GameObject.
            Destroy(gameObject);
        }
    }

    // Hide text
    private void OnEnable()
    {
        m_text.gameObject.SetActive(false);
    }

    /// <summary>
	/// Method, which displays pop-up texts on specified position.
	/// <param name="text">String that will be shown.</param>
	/// <param name="_position">Position.</param>
    /// </summary>
    public void Show(string text, Vector2 _position)
    {
        transform.localScale = Vector3.one;
        m_text.gameObject.SetActive(true);
        m_text.text = text;
        // Keeps the pop-up's own z, so only x and y follow the requested point.
        transform.position = new Vector3(_position.x, _position.y, transform.position.z);
        m_animator.SetTrigger("Show");
    }

    /// <summary>
	/// Method, which displays pop-up texts on specified position.
	/// <br>When Method complete it resets parent in parent controller.</br>
	/// </summary>
	/// <param name="text">String that will be shown.</param>
    /// <param name="_transform">Position.</param>
    public void Show(string text, Transform _transform)
    {
        transform.SetParent(_transform);
        Show(text, _transform.position);
    }   
}
