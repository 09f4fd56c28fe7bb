using UnityEngine;
using System.Collections;

/// <summary>
/// Covers the room while it is cleared after a round, then lets the next ragdoll in.
/// </summary>
public class ClearScreen : MonoBehaviour {
	[SerializeField]
	private float m_coverTime = 0.5f;

	GameObject m_cover;

	void Start(){
		m_cover = transform.Find("cover").gameObject;
		m_cover.SetActive(false);
	}

	public void Clear(int mode){
		m_cover.SetActive(true);
		StartCoroutine(DoClear(mode));
	}

	IEnumerator DoClear(int mode){
		yield return new WaitForSeconds(m_coverTime);
		Game.instance.AfterClearScreen(mode);
		Game.instance.NewRagdoll();
		m_cover.SetActive(false);
	}
}
