/*
 * Keeps the main, effects and music volumes as static decibel values shared by every caller; each
 * setter takes a linear slider value and stores it converted to decibels, and the getters hand
 * back decibels.
 */
using UnityEngine;

/// <summary>
/// Mixer volumes in decibels (-80 is silence). The option sliders work in linear values.
/// </summary>
public class SoundManager : MonoBehaviour {
	public const float MIN_DB = -80.0f;

	static float m_mainVolume = 0.0f;
	static float m_sfxVolume = 0.0f;
	static float m_musicVolume = -5.0f;
	static bool m_muted = false;

	public static float mainVolume{
		get{
			return m_mainVolume;
		}
	}

	public static float sfxVolume{
		get{
			return m_sfxVolume;
		}
	}

	public static float musicVolume{
		get{
			return m_musicVolume;
		}
	}

	public static bool muted{
		get{
			return m_muted;
		}
	}

	public static float DecibelToLinear(float dB){
		return Mathf.Pow(10.0f, dB / 20.0f);
	}

	public static float LinearToDecibel(float linear){
		// Any linear value at or below 0.0001 (the linear value of -80 dB), including 0 and
		// negatives, gives -80, so Log10 never sees zero; 0.5 gives about -6.02 dB.
		if(linear <= DecibelToLinear(MIN_DB)){
			return MIN_DB;
		}
		return 20.0f * Mathf.Log10(linear);
	}

	public static void SetMainVolume(float linear){
		m_mainVolume = LinearToDecibel(linear);
	}

	public static void SetSFXVolume(float linear){
		m_sfxVolume = LinearToDecibel(linear);
	}

	public static void SetMusicVolume(float linear){
		m_musicVolume = LinearToDecibel(linear);
	}

	public static void MuteAllSounds(bool val){
		m_muted = val;
	}
}
