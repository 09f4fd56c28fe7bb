using UnityEngine;

/// <summary>
/// Mini laser pairs: a placed mini laser without a partner needs its partner.
/// </summary>
public class MiniLaserManager : MonoBehaviour {

	public static bool needLaser(){
		return Game.instance.placementGrid.GetLonePart(PlacementGrid.MINI_LASER) != null;
	}
}
