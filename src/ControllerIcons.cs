using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gamepad button hints shown beside objects.
/// </summary>
public class ControllerIcons : MonoBehaviour {
	static ControllerIcons m_instance = null;

	readonly Dictionary<int, GameObject> m_shown = new Dictionary<int, GameObject>();

	public static ControllerIcons instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
	}

	public void Init(){
		HideAllIcons();
	}

	public void ShowIcon(int button, string side, GameObject target, Vector2 offset){
		m_shown[button] = target;
	}

	public void HideAllIcons(){
		m_shown.Clear();
	}
}
