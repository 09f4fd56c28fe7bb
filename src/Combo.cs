using UnityEngine;

/// <summary>
/// The hit combo of a round. Game resets it for a new round; these scripts count no hits.
/// </summary>
public class Combo : MonoBehaviour {
	static Combo m_instance = null;

	public static Combo instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
	}

	public void Reset(){
	}
}
