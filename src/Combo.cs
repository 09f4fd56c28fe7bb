using UnityEngine;

/// <summary>
/// Counts hits that follow each other within a round.
/// </summary>
public class Combo : MonoBehaviour {
	static Combo m_instance = null;

	int m_count = 0;

	public static Combo instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
	}

	public void Reset(){
		m_count = 0;
	}

	public int count{
		get{
			return m_count;
		}
	}
}
