using UnityEngine;

/// <summary>
/// The in-game log of store messages; it shows nothing in the mobile build.
/// </summary>
public class LogOutput : MonoBehaviour {
	public static void LogAdd(string line){
	}
}
