using UnityEngine;

/// <summary>
/// Teleports come in pairs: while one stands alone its second part is due. It also keeps the cube
/// that a teleport carries during a round.
/// </summary>
public class TeleportManager : MonoBehaviour {
	static TeleportManager m_instance = null;

	int m_teleportCount = 0;
	GameObject m_cube = null;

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

	public void SetCube(GameObject cube){
		m_cube = cube;
	}

	public void DestroyCube(){
		if(m_cube != null){
			Destroy(m_cube);
			m_cube = null;
		}
	}
}
