using UnityEngine;

/// <summary>
/// A hatch that hides its weapon (the child "weapon") until its doors open.
/// </summary>
public class WeaponHider : MonoBehaviour {
	bool m_isOpen = false;

	public void DoorsOpened(){
		m_isOpen = true;
		transform.Find("weapon").gameObject.SetActive(true);
	}

	public void DoorsClosed(){
		m_isOpen = false;
		transform.Find("weapon").gameObject.SetActive(false);
	}

	public bool isOpen{
		get{
			return m_isOpen;
		}
	}
}
