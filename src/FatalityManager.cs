using UnityEngine;

/// <summary>
/// Holds the fatality that is playing, if any.
/// </summary>
public class FatalityManager : MonoBehaviour {
	GameObject m_currFatality = null;

	public void SetCurrFatality(GameObject fatality){
		m_currFatality = fatality;
	}

	public void DestroyCurrFatality(){
		if(m_currFatality != null){
			Destroy(m_currFatality);
			m_currFatality = null;
		}
		if(Game.IsFatalityNow()){
			Game.state = Game.BUILD_MODE;
		}
	}
}
