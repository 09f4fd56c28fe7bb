using UnityEngine;

/// <summary>
/// Teleports come in pairs: while one stands alone its second part is due.
/// </summary>
public class TeleportManager : MonoBehaviour {
	static TeleportManager m_instance = null;

	int m_teleportCount = 0;

	public static TeleportManager instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
		// "Managers" holds what the round needs, so it outlives game_scene and empty_scene.
		DontDestroyOnLoad(gameObject);
	}

	public int teleportCount{
		get{
			return m_teleportCount;
		}
		set{
			m_teleportCount = value;
		}
	}

	public bool IsTeleportAvailable(){
		return m_teleportCount % 2 == 1;
	}

	public void DestroyCube(){
	}
}
