using UnityEngine;
using System.Collections;

/// <summary>
/// The lab's doors. Once they are open the next ragdoll comes in; once they are shut the weapons
/// start.
/// </summary>
public class BackgroundDoor : MonoBehaviour {
	[SerializeField]
	private float m_animationTime = 1.0f;

	Animator m_animator;

	void Awake(){
		m_animator = GetComponent<Animator>();
	}

	public void Open(){
		StopAllCoroutines();
		m_animator.SetTrigger("open");
		StartCoroutine(AfterAnimation(true));
	}

	public void Close(){
		StopAllCoroutines();
		m_animator.SetTrigger("close");
		StartCoroutine(AfterAnimation(false));
	}

	IEnumerator AfterAnimation(bool open){
		yield return new WaitForSeconds(m_animationTime);
		if(open){
			Game.instance.CreateRagdoll();
		} else {
			Game.instance.StartAllWeapons();
		}
	}
}
