/*
 * Keeps its GameObject alive across scene loads from Start onward.
 */
using UnityEngine;

public class MyGoogleAnalytics : MonoBehaviour {

	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
	
	}
}
