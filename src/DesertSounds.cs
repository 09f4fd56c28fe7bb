using UnityEngine;

/// <summary>
/// The desert wind, whose volume follows the ragdoll's speed.
/// </summary>
public class DesertSounds : MonoBehaviour {
	static float m_targetWindVolume = 0.0f;

	public static void SetTargetWindVolume(float val){
		m_targetWindVolume = Mathf.Clamp01(val);
	}

	public static float targetWindVolume{
		get{
			return m_targetWindVolume;
		}
	}
}
