using UnityEngine;

/// <summary>
/// The disco ball: it plays during a round and turns off when the ragdoll is done.
/// </summary>
public class Disco : BaseWeapon {
	bool m_isOn = false;

	public override void PlayMode(){
		base.PlayMode();
		m_isOn = true;
	}

	public void TurnOff(){
		m_isOn = false;
	}

	public bool isOn{
		get{
			return m_isOn;
		}
	}
}
