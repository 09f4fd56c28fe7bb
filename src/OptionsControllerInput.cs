using UnityEngine;

/// <summary>
/// Gamepad input of the options panel; B closes it.
/// </summary>
public class OptionsControllerInput : MonoBehaviour {
	bool m_buttonBPressed = false;

	public void SetButtonBPressed(bool val){
		m_buttonBPressed = val;
	}

	public bool buttonBPressed{
		get{
			return m_buttonBPressed;
		}
	}
}
