using UnityEngine;

/// <summary>
/// Gamepad buttons, as the input manager reports them.
/// </summary>
public class Controller : MonoBehaviour {
	static bool[] m_buttons = new bool[16];

	public static bool GetButton(int id){
		return m_buttons[id];
	}

	public static void SetButton(int id, bool pressed){
		m_buttons[id] = pressed;
	}
}
