/*
 * Destroys any object tagged "Full" that enters this object's 2D trigger.
 */
using UnityEngine;

public class DeathBlocksArea : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Full")
        {
            Destroy(collision.gameObject);
        }
    }
}
