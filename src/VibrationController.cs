/*
 * Keeps one instance in a static field and destroys later duplicates. Vibrates the device whenever
 * Grid reports deleted rows, but only after SetActiveVibration has switched vibration on, since it
 * starts off.
 */
using UnityEngine;

public class VibrationController : MonoBehaviour
{
    public static VibrationController instance;

    private bool m_isOn;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so a disabled controller ignores row clears.
        Grid.DeleteRowsEvent += OnDeleteRows;
    }

    private void OnDisable()
    {
        Grid.DeleteRowsEvent -= OnDeleteRows;
    }

    public void Vibration()
    {
        if (m_isOn)
            Handheld.Vibrate();
    }

    public void SetActiveVibration(bool value)
    {
        m_isOn = value;
    }

    private void OnDeleteRows(int deleteRows)
    {
        Vibration();
    }
}
