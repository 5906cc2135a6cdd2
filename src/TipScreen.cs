/*
 * Shows a tip panel at most once per device. At Start, if the total games played equals gameNubmer
 * and the flag saved under this GameObject's name is 0, it unhides the panel, shows the shadow,
 * pauses the game and saves 1. CloseScreen reverses all three steps.
 */
using UnityEngine.UI;
using UnityEngine;

public class TipScreen : MonoBehaviour
{
	public int gameNubmer = 0;

	public GameObject shadowScreen;

	private void Start () 
	{
		if(SingletonGameObject<GameStatistics>.Instance.TotalGamesPlayedCount == gameNubmer)
		{
			ShowScreenOnce();
		}
	}
	
	private void ShowScreen()
	{
		GetComponent<Animator>().SetBool("Unhide", true);
		shadowScreen.SetActive(true);
		GameController.instance.SetPause(true);
		
	}
	
	public void CloseScreen()
	{
		GetComponent<Animator>().SetBool("Unhide", false);
		shadowScreen.SetActive(false);
		GameController.instance.SetPause(false);
	}

	private void ShowScreenOnce()
	{
		if(PlayerPrefs.GetInt(gameObject.name) == 0)
		{
			ShowScreen();
			PlayerPrefs.SetInt(gameObject.name, 1);
		}
	}
}
