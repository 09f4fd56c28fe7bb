using UnityEngine;

/// <summary>
/// Fatality sounds, silent while building.
/// </summary>
public class FatalitySound : MonoBehaviour {
	static bool m_buildingMode = false;

	public static void BuildingMode(){
		m_buildingMode = true;
	}

	public static bool inBuildingMode{
		get{
			return m_buildingMode;
		}
	}
}
