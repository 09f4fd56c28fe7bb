/*
 * While this screen exists, the placement grid ignores selection. The screen view is logged to
 * analytics on start, and OnDestroy restores selection only if the grid still exists.
 */
using UnityEngine;

public class WeaponSelection : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject.Find ("PlacementGrid").GetComponent<PlacementGrid> ().IgnoreSelection ();
		GoogleAnalyticsV4 googleAnalytics = GameObject.Find ("GAv4").GetComponent<GoogleAnalyticsV4>();
		googleAnalytics.LogScreen("Buy Full Version Screen");
	}

	void OnDestroy()
	{
		if (GameObject.Find ("PlacementGrid") != null) {
			GameObject.Find ("PlacementGrid").GetComponent<PlacementGrid> ().StopIgnoreSelection ();
		}
	}
}
