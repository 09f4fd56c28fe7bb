using UnityEngine;

/// <summary>
/// Switches between the menu music and the game music.
/// </summary>
public class MusicController : MonoBehaviour {
	static bool m_isGameMusic = false;

	public static void PlayGameMusic(){
		m_isGameMusic = true;
	}

	public static void PlayMenuMusic(){
		m_isGameMusic = false;
	}

	public static bool IsGameMusic(){
		return m_isGameMusic;
	}
}
