using UnityEngine;

/// <summary>
/// The walls of game_scene. The round starts once they are loaded.
/// </summary>
public class WallManager : MonoBehaviour {
	void Start(){
		Game.instance.StartGame();
	}

	public static void Reset(){
	}
}
