/*
 * Hides itself at Start, and on press raises BtnDownEvent only after the tutorial ends.
 */
using System;
using UnityEngine;

public class ExitGame_btn : MonoBehaviour {

	public static Action BtnDownEvent;

	void Start () {
		this.gameObject.SetActive (false);
	}

	public void OnBthDown () {
		if (GameController.instance.Tutorial.IsEnd) {
			BtnDownEvent.SafeInvoke ();
		}
	}
}
