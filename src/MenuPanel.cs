/*
 * Each call flips the Animator's Unhide bool, so the same button alternately shows and hides the
 * panel through its animation.
 */
using UnityEngine;

/// <summary>
/// Controls effect of hiding menu panel
/// </summary>
public class MenuPanel : MonoBehaviour
{
    /// <summary>
    /// Changes unhide parameter
    /// <br>Setting this value result in animation</br>
    /// </summary>
    public void UnhideMenu()
    {
        Animator animator = GetComponent<Animator>();
        animator.SetBool("Unhide", !animator.GetBool("Unhide"));
    }
}
