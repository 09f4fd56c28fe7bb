using UnityEngine;

/// <summary>
/// The disco ball: it plays during a round and is turned off when the ragdoll is done.
/// </summary>
public class Disco : BaseWeapon {
	public void TurnOff(){
	}
}
