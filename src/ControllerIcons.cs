using UnityEngine;

/// <summary>
/// Gamepad button hints shown beside objects.
/// </summary>
public class ControllerIcons : MonoBehaviour {
	static ControllerIcons m_instance = null;

	public static ControllerIcons instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
	}

	public void Init(){
	}

	public void ShowIcon(int button, string side, GameObject target, Vector2 offset){
	}

	public void HideAllIcons(){
	}
}
