using UnityEngine;

/// <summary>
/// Fatality sounds; BuildingMode is called when the building starts again.
/// </summary>
public class FatalitySound : MonoBehaviour {
	public static void BuildingMode(){
	}
}
