/*
 * A component that holds no state and runs nothing on Start.
 */
using UnityEngine;

public class MySteamAchievements : MonoBehaviour {
	void Start () {
	
	}
}
