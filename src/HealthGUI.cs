using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the damage of the round and the mode's record. A new record is kept for the mode; once
/// the ragdoll has taken its health the round ends.
/// </summary>
public class HealthGUI : MonoBehaviour {
	public const int SANDBOX_OPEN_RECORD = 16100;

	Text m_damageText;
	Text m_recordText;
	GameObject m_newRecord;
	GameObject m_weaponsBar;
	Ragdoll m_ragdoll = null;
	int m_damage = 0;
	int m_record = 0;
	bool m_roundEnded = false;

	void Awake(){
		m_damageText = transform.Find("damage").GetComponent<Text>();
		m_recordText = transform.Find("record").GetComponent<Text>();
		m_newRecord = transform.Find("new_record").gameObject;
		m_weaponsBar = transform.Find("weapons_bar").gameObject;
		m_newRecord.SetActive(false);
	}

	public void Init(Ragdoll ragdoll){
		m_ragdoll = ragdoll;
		m_damage = 0;
		m_roundEnded = false;
		m_newRecord.SetActive(false);
		UpdateText();
	}

	public void Stop(){
		m_ragdoll = null;
	}

	void Update(){
		if(m_ragdoll == null || m_ragdoll.damage == m_damage){
			return;
		}
		m_damage = m_ragdoll.damage;
		UpdateText();
		if(m_damage > m_record){
			SetRecordDamage(m_damage, true, false);
			GameMode.UpdateDamageRecord(m_damage);
		}
		if(!m_roundEnded && m_damage >= m_ragdoll.health){
			m_roundEnded = true;
			Game.instance.RoundEnd();
		}
	}

	void UpdateText(){
		m_damageText.text = Localization.GetText("damage", Language.NULL) + ": " + m_damage;
	}

	/// <summary>
	/// NEW_RECORD marks a record beaten in this round; LOADED is the mode's saved record.
	/// </summary>
	public void SetRecordDamage(int record, bool newRecord, bool loaded){
		m_record = record;
		m_recordText.text = Localization.GetText("record", Language.NULL) + ": " + record;
		if(newRecord){
			m_newRecord.SetActive(true);
		}
		if(GameMode.GetGameMode() == GameMode.M_LAB_STORY && record > SANDBOX_OPEN_RECORD){
			GameSave.OpenSandbox();
		}
	}

	public void HideWeaponsBar(){
		m_weaponsBar.SetActive(false);
	}

	public int damage{
		get{
			return m_damage;
		}
	}
}
