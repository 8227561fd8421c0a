/*
 * Loads the "MainMenu" scene when its object receives OnClick.
 */
using UnityEngine;

public class ShowBackToMe : MonoBehaviour {
	
	void OnClick () {
		Application.LoadLevel("MainMenu");
	}
}
