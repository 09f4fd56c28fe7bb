using UnityEngine;

/// <summary>
/// Tesla pairs: a placed Tesla without a partner needs its lightning partner.
/// </summary>
public class LightningManager : MonoBehaviour {

	public static bool needLightning(){
		return Game.instance.placementGrid.GetLonePart(PlacementGrid.TESLA) != null;
	}
}
