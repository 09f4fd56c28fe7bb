/*
 * Keeps one upgrade level per weapon index, 0 to 38, handing out copies so callers can't alter
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The upgrade level of each of the 39 weapons.
/// </summary>
public class UpgradesGUI : MonoBehaviour {
	public const int WEAPONS = 39;
	public const int MAX_LEVEL = 3;

	int[] m_levels = new int[WEAPONS];

	public int[] GetWeaponLevels(){
		return (int[])m_levels.Clone();
	}

	public void SetWeaponLevels(List<int> levels){
		for(int i = 0; i < WEAPONS; i ++){
			// A shorter list zeroes the rest; extra items are ignored.
			m_levels[i] = i < levels.Count ? levels[i] : 0;
		}
	}

	public void SetWeaponLevelsToMax(){
		for(int i = 0; i < WEAPONS; i ++){
			m_levels[i] = MAX_LEVEL;
		}
	}
}
