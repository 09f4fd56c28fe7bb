using UnityEngine;

/// <summary>
/// The gamepad's cursor on the grid.
/// </summary>
public class ControllerMouse : MonoBehaviour {
	static ControllerMouse m_instance = null;

	public static ControllerMouse instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
	}

	public void IconShow(bool val){
	}

	public void SetPosition(Vector3 pos){
		transform.position = pos;
	}
}
