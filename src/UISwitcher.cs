/*
 * Binds a Toggle to a setting saved in PlayerPrefs under the toggle's name. Ordinary switches save
 * 0 for on, so a missing key reads as on. The vibration switch saves 1 for on, so it starts off,
 * and it also passes the state to VibrationController. ChangeSwitcherState plays the press
 * animation and flips the state, which also saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISwitcher : MonoBehaviour
{
    /// <summary>
    /// The switcher.
    /// </summary>
    public Toggle mySwitcher;

    /// <summary>
    /// The target soundource.
    /// </summary>
    public GameObject targetObject;

    public bool isMusicController = false;
    public bool isSoundsController = false;
    public bool isVibrationController = false;

    /// <summary>
    /// This method runs on start.
    /// it reads the state from playerPrefs and accordingly sets the switcher and its animator.
    /// </summary>
    void Start ()
    {
        if (isVibrationController)
        {
            SwitcherState = PlayerPrefs.GetInt (mySwitcher.name) == 0 ? false:true;
        }
        else
        {
            SwitcherState = PlayerPrefs.GetInt (mySwitcher.name) == 0 ? true:false;
        }

        // Brings the animator in line with the loaded state without firing the press trigger.
        mySwitcher.animator.SetBool("isOn", mySwitcher.isOn);
    }

    /// <summary>
    /// Gets or sets the state of the switcher.
    /// </summary>
    /// <value><c>true</c> if is switcher on; otherwise, <c>false</c>.</value>
    public bool SwitcherState
    {
        get
        {
            return mySwitcher.isOn;
        }

        set
        {
            // Example: turning a sound switch off saves 1, while turning vibration off saves 0.
            int stateToBeInt = value ? 0 : 1;

            if (isVibrationController)
            {
                stateToBeInt = value ? 1 : 0;
                VibrationController.instance.SetActiveVibration(value);
            }

            PlayerPrefs.SetInt (mySwitcher.name, stateToBeInt);
            mySwitcher.isOn = value;
        }
    }

    /// <summary>
    /// changes the switcher state.
    /// </summary>
    public void ChangeSwitcherState()
    {
        mySwitcher.animator.SetTrigger("Pressed");
        SwitcherState = !SwitcherState;
    }
}
