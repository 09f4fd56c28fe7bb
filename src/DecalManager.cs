using UnityEngine;

/// <summary>
/// Blood decals of the round, kept as children.
/// </summary>
public class DecalManager : MonoBehaviour {

	public void DestroyAllBlood(){
		foreach(Transform child in transform){
			Destroy(child.gameObject);
		}
	}
}
