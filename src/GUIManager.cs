using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The building room's Canvas: it holds the building, in-game, health, upgrades and achievements
/// screens, the tutorial and the popups, and switches between building (1) and game (2).
/// </summary>
public class GUIManager : MonoBehaviour {
	public const int GUI_BUILDING = 1;

	static GUIManager m_instance = null;

	[SerializeField]
	private GameObject m_weaponSelectionPref;

	BuildingGUI m_buildingGUI;
	IngameGUI m_ingameGUI;
	HealthGUI m_healthGUI;
	UpgradesGUI m_upgradesGUI;
	BaseGUI m_baseGUI;
	AchievementProgress m_achievementProgress;
	GameObject m_tutorialHolder;
	Text m_tutorialText;
	GameObject m_weaponPrice;
	GameObject m_grid;
	Text m_damageStats;
	GameObject m_weaponSelection;
	int m_rounds = 0;
	bool m_inited = false;

	public static GUIManager instance{
		get{
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
		// The Canvas outlives game_scene and empty_scene, as Game does.
		DontDestroyOnLoad(gameObject);
	}

	public void Init(){
		if(m_inited){
			return;
		}
		m_inited = true;
		m_buildingGUI = transform.Find("BuildingGUI_mobile").GetComponent<BuildingGUI>();
		m_ingameGUI = transform.Find("IngameGUI").GetComponent<IngameGUI>();
		m_healthGUI = transform.Find("HealthGUI").GetComponent<HealthGUI>();
		m_upgradesGUI = transform.Find("UpgradesGUI").GetComponent<UpgradesGUI>();
		m_baseGUI = transform.Find("BaseGUI").GetComponent<BaseGUI>();
		m_achievementProgress = transform.Find("AchievementProgress").GetComponent<AchievementProgress>();
		m_tutorialHolder = transform.Find("tutorial_holder").gameObject;
		m_tutorialText = m_tutorialHolder.transform.Find("Text").GetComponent<Text>();
		m_weaponPrice = transform.Find("weapon_price").gameObject;
		m_grid = transform.Find("grid").gameObject;
		m_damageStats = transform.Find("damage_stats").GetComponent<Text>();
		m_tutorialHolder.SetActive(false);
		m_grid.SetActive(false);
		ShowGUI(GUI_BUILDING);
	}

	public void ShowGUI(int gui){
		m_buildingGUI.gameObject.SetActive(gui == GUI_BUILDING);
		m_ingameGUI.Show(gui == GUI_BUILDING);
	}

	public void ShowGrid(){
		m_grid.SetActive(true);
	}

	public void StartGame(){
		m_grid.SetActive(false);
		m_ingameGUI.HideStartButton();
		HideWeaponPrice();
	}

	public BuildingGUI GetBuildingGUI(){
		return m_buildingGUI;
	}

	public IngameGUI GetIngameGUI(){
		return m_ingameGUI;
	}

	public HealthGUI GetHealthGUI(){
		return m_healthGUI;
	}

	public UpgradesGUI GetUpgradesGUI(){
		return m_upgradesGUI;
	}

	public BaseGUI GetBaseGUI(){
		return m_baseGUI;
	}

	public AchievementProgress GetAchievementProgress(){
		return m_achievementProgress;
	}

	/// <summary>
	/// The tutorial belongs to the story; the other modes keep it hidden.
	/// </summary>
	public void CreateTutorial(bool show){
		m_tutorialHolder.SetActive(show && GameMode.GetGameMode() == GameMode.M_LAB_STORY);
		SetTutorialStage2(GameSave.GetTutorialProgress());
	}

	public void SetTutorialStage2(int stage){
		m_tutorialText.text = Localization.GetText("tutorial_" + stage, Language.NULL);
	}

	public void HideTutorialHolder(){
		m_tutorialHolder.SetActive(false);
	}

	public void HideWeaponPrice(){
		m_weaponPrice.SetActive(false);
	}

	/// <summary>
	/// The full-version screen comes from its prefab, as the record panel does, and its close button
	/// destroys it again.
	/// </summary>
	public void ShowWeaponSelection(){
		if(m_weaponSelection == null){
			m_weaponSelection = Instantiate(m_weaponSelectionPref, transform);
			m_weaponSelection.name = m_weaponSelectionPref.name;
			m_weaponSelection.transform.Find("close").GetComponent<Button>().onClick.AddListener(HideWeaponSelection);
		}
	}

	void HideWeaponSelection(){
		Destroy(m_weaponSelection);
	}

	public void ShowSandboxOpen(){
		transform.Find("sandbox_open").gameObject.SetActive(true);
	}

	public void ShowDesertOpen(){
		transform.Find("desert_open").gameObject.SetActive(true);
	}

	public void InitDamageStats(){
		m_rounds ++;
	}

	/// <summary>
	/// Adds the damage of the round that ends to the stats.
	/// </summary>
	public void UpdateDamageStats(){
		m_damageStats.text = Localization.GetText("round", Language.NULL) + " " + m_rounds + ": " + m_healthGUI.damage;
	}

	public void ResetAchievements(){
		BaseAchievement.InitNEXT_ID();
		m_achievementProgress.UpdateProgress();
	}

	/// <summary>
	/// In desert mode the camera follows the ragdoll, and the GUI goes with it.
	/// </summary>
	public void SetGUIPosOnCamera(){
		Vector3 cam = MainCamera.instance.transform.position;
		transform.position = new Vector3(cam.x, cam.y, transform.position.z);
	}
}
