/*
 * Counts interface sounds: each public method passes a name to Play, which does nothing while
 * SoundManager reports muted and otherwise increments the shared static count.
 */
using UnityEngine;

/// <summary>
/// Interface sounds. How many were played is kept.
/// </summary>
public class UISounds : MonoBehaviour {
	static int m_count = 0;

	static void Play(string sound){
		if(SoundManager.muted){
			return;
		}
		m_count ++;
	}

	public static int count{
		get{
			return m_count;
		}
	}

	public static void PlayGuiButton(){
		Play("gui_button");
	}

	public static void PlayPickWeapon(){
		Play("pick_weapon");
	}

	public static void PlayPlaceWeapon(){
		Play("place_weapon");
	}

	public static void NoPlaceWeapon(){
		Play("no_place_weapon");
	}

	public static void OpenDestroyRecords(){
		Play("destroy_records");
	}

	public static void OpenDestroyRecordsNoRecord(){
		Play("destroy_records_no_record");
	}
}
