using UnityEngine;

/// <summary>
/// The skin menu's button, shown while building.
/// </summary>
public class SkinMenu : MonoBehaviour {
	static SkinMenu m_instance = null;

	public static SkinMenu instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
	}

	public void ShowButton(bool val){
		gameObject.SetActive(val);
	}
}
