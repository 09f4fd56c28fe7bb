using UnityEngine;

/// <summary>
/// The pause menu (the Canvas' "pause_menu"): it stops the game's time while open, and leads back
/// to the main menu.
/// </summary>
public class PauseMenu : MonoBehaviour {
	// What the building scene keeps across loads, destroyed when the player leaves the round.
	static readonly string[] KEPT_BY_BUILDING_SCENE = { "Game", "GameBackground", "PlacementGrid", "Managers", "Main Camera", "ragdoll", "Canvas" };

	float m_timeSpeed = 1f;

	GameObject panel{
		get{
			return transform.Find("pause_menu").gameObject;
		}
	}

	public void Show(){
		panel.SetActive(true);
		m_timeSpeed = Game.instance.m_timeSpeed;
		Game.instance.m_timeSpeed = 0f;
	}

	public void Hide(){
		panel.SetActive(false);
		Game.instance.m_timeSpeed = m_timeSpeed;
	}

	public void ExitToMainMenu(){
		Game.instance.ChangeState(GAME_STATE.GAME);
		Game.instance.m_timeSpeed = 1f;
		Time.timeScale = 1f;
		foreach(string name in KEPT_BY_BUILDING_SCENE){
			GameObject obj = GameObject.Find(name);
			if(obj != null){
				Destroy(obj);
			}
		}
		GameMode.SetGameMode(GameMode.M_MAIN_MENU);
	}
}
