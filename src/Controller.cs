using UnityEngine;

/// <summary>
/// Gamepad buttons. The mobile build reads no gamepad, so none is pressed.
/// </summary>
public class Controller : MonoBehaviour {
	static readonly bool[] m_buttons = new bool[16];

	public static bool GetButton(int id){
		return m_buttons[id];
	}
}
