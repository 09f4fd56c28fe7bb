/*
 * Play sets the flag and shows every child; Stop only clears the flag, so the children stay
 * visible until Clear hides them.
 */
using UnityEngine;

/// <summary>
/// The zero gravity field's effect on screen.
/// </summary>
public class ZeroGEffect : MonoBehaviour {
	bool m_isPlaying = false;

	public void Play(){
		m_isPlaying = true;
		foreach(Transform child in transform){
			child.gameObject.SetActive(true);
		}
	}

	public void Stop(){
		m_isPlaying = false;
	}

	public void Clear(){
		foreach(Transform child in transform){
			child.gameObject.SetActive(false);
		}
	}

	public bool isPlaying{
		get{
			return m_isPlaying;
		}
	}
}
