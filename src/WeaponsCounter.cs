using UnityEngine;

/// <summary>
/// How many weapons of each type stand on the grid.
/// </summary>
public class WeaponsCounter {
	static int[] m_counters = new int[UpgradesGUI.WEAPONS];

	public static void Init(){
	}

	public static void ResetCounters(){
		m_counters = new int[UpgradesGUI.WEAPONS];
	}

	public static void Inc(int type){
		m_counters[type] ++;
	}

	public static void Dec(int type){
		if(m_counters[type] > 0){
			m_counters[type] --;
		}
	}

	public static int Get(int type){
		return m_counters[type];
	}
}
