/*
 * A dialog that the scene holds active, closed by its animator's first state: here, where no
 * animation runs, the object wakes as in Unity (its Awake and OnEnable run) and then hides itself.
 * Added after the dialog's own components, so that theirs run first.
 */
using UnityEngine;

namespace Host.Scenes
{
    public class ClosedAtStart : MonoBehaviour
    {
        void Awake()
        {
            gameObject.SetActive(false);
        }
    }
}
