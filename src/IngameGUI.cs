using UnityEngine;

/// <summary>
/// The round's buttons: start (Game.LoadGameScene) while building, stop (Game.StopPlay) once the
/// weapons play, and the pause button.
/// </summary>
public class IngameGUI : MonoBehaviour {

	GameObject Child(string name){
		return transform.Find(name).gameObject;
	}

	public void Show(bool building){
		Child("start").SetActive(building);
		Child("stop").SetActive(false);
		Child("start_blink").SetActive(false);
	}

	public void HideStartButton(){
		Child("start").SetActive(false);
	}

	public void ShowStopButton(){
		Child("start").SetActive(false);
		Child("stop").SetActive(true);
	}

	public void StartButtonBlink(){
		Child("start_blink").SetActive(true);
	}
}
