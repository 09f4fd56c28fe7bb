using UnityEngine;

public class SaveGameBeforeQuit : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}

	Game m_game;

	void Start()
	{
		m_game = this.gameObject.GetComponent<Game>(); 
	}
	
	void OnApplicationQuit()
	{
		// Needs a Game on the same object. countStarts is persisted only at quit.
		PlayerPrefs.SetInt("countStarts", m_game.countStarts);
		PlayerPrefs.Save();
	}
}
