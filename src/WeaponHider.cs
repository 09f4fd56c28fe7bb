using UnityEngine;

/// <summary>
/// A hatch that hides its weapon (the child "weapon") until its doors open.
/// </summary>
public class WeaponHider : MonoBehaviour {
	public void DoorsOpened(){
		transform.Find("weapon").gameObject.SetActive(true);
	}

	public void DoorsClosed(){
		transform.Find("weapon").gameObject.SetActive(false);
	}
}
