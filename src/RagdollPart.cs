using UnityEngine;

/// <summary>
/// One part of the ragdoll (tagged "Player"). Damage to it goes to its ragdoll; spikes and stakes
/// that it touches are told to the ragdoll.
/// </summary>
public class RagdollPart : MonoBehaviour {
	public RupType m_type = RupType.BODY;

	Ragdoll m_ragdoll;
	int m_contacts;

	public void SetRagdoll(Ragdoll ragdoll){
		m_ragdoll = ragdoll;
	}

	public void TakeDamage(int val){
		m_ragdoll.TakeDamage(val);
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.tag == "spikes"){
			m_ragdoll.SetOnSpikes(true);
		} else if(other.gameObject.tag == "stake"){
			m_ragdoll.isOnStake = true;
		}
	}

	// In desert mode the body's contacts end its flight, and leaving the last of them starts it again.
	void OnCollisionEnter2D(){
		m_contacts++;
		SetFlight(false);
	}

	void OnCollisionExit2D(){
		m_contacts--;
		SetFlight(m_contacts == 0);
	}

	void SetFlight(bool flight){
		if(m_ragdoll.mainBody == this && GameMode.GetGameMode() == GameMode.M_LAB_DESTROYER && DestroyerModeRecords.instance != null){
			DestroyerModeRecords.instance.isFlight = flight;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if(other.gameObject.tag == "spikes"){
			m_ragdoll.SetOnSpikes(false);
		} else if(other.gameObject.tag == "stake"){
			m_ragdoll.isOnStake = false;
		}
	}
}
