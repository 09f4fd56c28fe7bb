using UnityEngine;

/// <summary>
/// Gamepad input of the options panel; the menu tells it when B is pressed.
/// </summary>
public class OptionsControllerInput : MonoBehaviour {
	public void SetButtonBPressed(bool val){
	}
}
