using UnityEngine;

/// <summary>
/// The game speed chosen during a round; a stop puts it back to normal.
/// </summary>
public class SpeedGameGUI : MonoBehaviour {
	static float m_speed = 1f;

	public static void ResetSpeed(){
		m_speed = 1f;
		if(Game.instance != null){
			Game.instance.m_timeSpeed = m_speed;
		}
	}

	public static float speed{
		get{
			return m_speed;
		}
	}
}
