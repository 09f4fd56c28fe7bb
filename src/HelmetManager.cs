using UnityEngine;

/// <summary>
/// Shows the chosen hat on the ragdoll.
/// </summary>
public class HelmetManager : MonoBehaviour {
	static HelmetManager m_instance = null;

	public static HelmetManager instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
	}

	public void SetHelmetShowing(){
		Ragdoll ragdoll = Game.instance != null ? Game.instance.GetRagdoll() : null;
		if(ragdoll == null){
			return;
		}
		Transform helmet = ragdoll.transform.Find("helmet");
		if(helmet != null){
			helmet.gameObject.SetActive(GameSave.GetCurrentHat() > 0);
		}
	}

	public void RemoveCoroutines(){
	}
}
