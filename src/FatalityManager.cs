using UnityEngine;

/// <summary>
/// Ends the fatality view: the game goes back to building.
/// </summary>
public class FatalityManager : MonoBehaviour {
	public void DestroyCurrFatality(){
		if(Game.IsFatalityNow()){
			Game.state = Game.BUILD_MODE;
		}
	}
}
