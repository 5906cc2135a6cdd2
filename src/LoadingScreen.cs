/*
 * Singleton that shows or hides a loading overlay object.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen instance;

    [SerializeField] private GameObject m_loadingScreen;

    void Start()
    {
        // Registered in Start, so instance is still null during other objects' Awake.
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    public void OpenScreen()
    {
        m_loadingScreen.SetActive(true);
    }

    public void CloseScreen()
    {
        m_loadingScreen.SetActive(false);
    }
}
