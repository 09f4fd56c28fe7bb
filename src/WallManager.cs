using UnityEngine;

/// <summary>
/// The walls of game_scene. The round starts once they are loaded; hits on them are counted for
/// the round.
/// </summary>
public class WallManager : MonoBehaviour {
	static int m_hits = 0;

	void Start(){
		Game.instance.StartGame();
	}

	public static void AddHit(){
		m_hits ++;
	}

	public static void Reset(){
		m_hits = 0;
	}

	public static int hits{
		get{
			return m_hits;
		}
	}
}
