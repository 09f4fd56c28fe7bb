using UnityEngine;

/// <summary>
/// Mini laser pairs: a placed mini laser without a partner needs its partner.
/// </summary>
public class MiniLaserManager : MonoBehaviour {

	public static bool needLaser(){
		foreach(GameObject obj in Game.instance.placementGrid.GetObjects()){
			MiniLaser laser = obj.GetComponent<MiniLaser>();
			if(laser != null && laser.connectedLaser == null){
				return true;
			}
		}
		return false;
	}
}
