using UnityEngine;

/// <summary>
/// The game speed chosen during a round; a stop puts it back to normal.
/// </summary>
public class SpeedGameGUI : MonoBehaviour {
	public static void ResetSpeed(){
		if(Game.instance != null){
			Game.instance.m_timeSpeed = 1f;
		}
	}
}
