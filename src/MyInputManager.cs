using UnityEngine;

/// <summary>
/// Which input the player uses, which menu the gamepad drives, and the gamepad's vibration.
/// </summary>
public class MyInputManager : MonoBehaviour {
	static MyInputManager m_instance = null;

	InputType m_currentInput = InputType.TOUCH;
	Vector2 m_vibration = Vector2.zero;

	public static MyInputManager instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
	}

	public InputType currentInput{
		get{
			return m_currentInput;
		}
	}

	public Vector2 vibration{
		get{
			return m_vibration;
		}
	}

	public void ChangeMenu(MenuType menu){
	}

	public void SetVibrationGamePad(float left, float right){
		m_vibration = new Vector2(left, right);
	}
}
