using UnityEngine;

/// <summary>
/// Damage numbers shown over the ragdoll, kept as children.
/// </summary>
public class DamagesManager : MonoBehaviour {

	public void DestroyAllDamages(){
		foreach(Transform child in transform){
			Destroy(child.gameObject);
		}
	}
}
