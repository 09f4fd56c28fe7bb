using UnityEngine;

/// <summary>
/// Tesla pairs: a placed Tesla without a partner needs its lightning partner.
/// </summary>
public class LightningManager : MonoBehaviour {

	public static bool needLightning(){
		foreach(GameObject obj in Game.instance.placementGrid.GetObjects()){
			Tesla tesla = obj.GetComponent<Tesla>();
			if(tesla != null && tesla.connectedLightning == null){
				return true;
			}
		}
		return false;
	}
}
