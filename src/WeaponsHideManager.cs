using UnityEngine;

/// <summary>
/// Weapon hiders of the round, kept as children.
/// </summary>
public class WeaponsHideManager : MonoBehaviour {

	public void DestroyAllHiders(){
		foreach(Transform child in transform){
			Destroy(child.gameObject);
		}
	}
}
