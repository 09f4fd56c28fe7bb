using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The building screen: a button per weapon type ("weapons/weapon_TYPE", with its price and
/// counter), the money, and the blinks of the weapon groups. In story only the start weapons and
/// the ones the story opened can be taken.
/// </summary>
public class BuildingGUI : MonoBehaviour {
	[SerializeField]
	private int[] m_storyStartWeapons = new int[0];

	Text m_dollars;
	Text m_euros;
	bool m_allOpen = false;

	void Start(){
		m_dollars = transform.Find("dollars").GetComponent<Text>();
		m_euros = transform.Find("euros").GetComponent<Text>();
		for(int type = 0; type < UpgradesGUI.WEAPONS; type ++){
			EnableButton(type);
		}
	}

	void Update(){
		m_dollars.text = "$" + PlayerMoney.GetDollars();
		m_euros.text = "€" + PlayerMoney.GetEuros();
	}

	Button GetWeaponButton(int type){
		Transform button = transform.Find("weapons/weapon_" + type);
		return button != null ? button.GetComponent<Button>() : null;
	}

	public void ShowCounter(int type, bool highlight){
		Transform button = transform.Find("weapons/weapon_" + type);
		if(button != null){
			Text counter = button.Find("counter").GetComponent<Text>();
			counter.text = WeaponsCounter.Get(type).ToString();
			counter.color = highlight ? Color.yellow : Color.white;
		}
	}

	/// <summary>
	/// The button of TYPE can be pressed if the weapon is open in this mode.
	/// </summary>
	public void EnableButton(int type){
		Button button = GetWeaponButton(type);
		if(button != null){
			button.interactable = m_allOpen || System.Array.IndexOf(m_storyStartWeapons, type) >= 0 || GameSave.gameData.m_openedWeaponsStory[type];
		}
	}

	void DisableButton(int type){
		Button button = GetWeaponButton(type);
		if(button != null){
			button.interactable = false;
		}
	}

	public void DisableTeleportButton(){
		DisableButton(PlacementGrid.TELEPORT);
	}

	public void DisableBlockButton(){
		DisableButton(11);
	}

	public void DisableDiscoButton(){
		DisableButton(PlacementGrid.DISCO);
	}

	public void OpenAllWeapons(){
		m_allOpen = true;
		for(int type = 0; type < UpgradesGUI.WEAPONS; type ++){
			EnableButton(type);
		}
	}

	void ShowBlink(string blink, bool val){
		transform.Find(blink).gameObject.SetActive(val);
	}

	public void ShowExplosivesBlink(bool val){
		ShowBlink("explosives_blink", val);
	}

	public void ShowFiregunsBlink(bool val){
		ShowBlink("fireguns_blink", val);
	}

	public void ShowMeleeWeaponsBlink(bool val){
		ShowBlink("melee_blink", val);
	}

	public void ShowOtherWeaponsBlink(bool val){
		ShowBlink("other_blink", val);
	}
}
