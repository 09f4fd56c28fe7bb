/*
 * Keeps the player's progress in one static GameData object and writes it to a binary file under
 * the app's persistent data folder. Awake creates the data and calls Load, which reads the file,
 * upgrades older layouts in ParseData and CheckSteamAchievements, and pushes money into
 * PlayerMoney; a missing file gets defaults and is saved at once. The Load* methods rebuild the
 * placement grid from stored object lists, and the Set* methods fill those lists from live objects
 * before a Save. Separate room files hold single layouts, converted to and from JSON for workshop
 * sharing. While objects are being recreated, IN_LOAD_GAME is held true.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


public class GameSave : MonoBehaviour {

	/// <summary>
	/// Indices into GameData.m_completedSteamAchievements, running 0 to 41; CheckSteamAchievements
	/// pads that array to TOTAL_STEAM_ACHIEVEMENTS so every index here is in range.
	/// </summary>
	public const int A_BEGINNING = 0;
	public const int A_FIRST_ACHIEVEMENT = 1;
	public const int A_HALF = 2;
	public const int A_ALL_ACHIEVEMENTS = 3;
	public const int A_TUTORIAL_COMPLETED = 4;
	public const int A_BULETALITY = 5;
	public const int A_Plasmality = 6;
	public const int A_Bladeality = 7;
	public const int A_Sawality = 8;
	public const int A_Portality = 9;
	public const int A_Fireality = 10;
	public const int A_Rocketality = 11;
	public const int A_Blackholeality = 12;
	public const int A_Bombality = 13;
	public const int A_Lightningality = 14;
	public const int A_Gravitality = 15;
	public const int A_Maceality = 16;
	public const int A_Shurikenality = 17;
	public const int A_Piranhality = 18;
	public const int A_Shotgunality = 19;
	public const int A_Discality = 20;
	public const int A_Laserality = 21;
	public const int A_Fatality = 22;
	public const int A_Stakeality = 23;
	public const int A_Poisonality = 24;
	public const int A_Spikeality = 25;
	public const int A_Monstrality = 26;
	public const int A_Frozenality = 27;
	public const int A_Grenadality = 28;
	public const int A_Wallality = 29;
	public const int A_dummy = 30;
	public const int A_D20000 = 31;
	public const int A_D30000 = 32;
	public const int A_boss = 33;
	public const int A_Springality = 34;
	public const int A_Crossbowality = 35;
	public const int A_Minality = 36;
	public const int A_Left = 37;
	public const int A_Right = 38;
	public const int A_Top = 39;
	public const int A_birdHit = 40;
	public const int A_Moon = 41;

	public const int TOTAL_STEAM_ACHIEVEMENTS = 42;

	/// <summary>
	/// Tutorial stages compared against GameData.m_tutorialProgress with &gt;=, so a higher stage
	/// counts as having passed all lower ones.
	/// </summary>
	public const int TUTORIAL_0 = 0;
	public const int TUTORIAL_1 = 1;
	public const int TUTORIAL_2 = 2;
	public const int TUTORIAL_3 = 3;
	public const int TUTORIAL_4 = 4;
	public const int TUTORIAL_5 = 5;
	public const int TUTORIAL_6 = 6;
	public const int TUTORIAL_7 = 7;
	public const int TUTORIAL_8 = 8;

	private const string RELEASE_SAVE_NAME = "/gameSave0182.gd";
	/// <summary>
	/// The single shared save state; Awake replaces it and Load may replace it again with the
	/// deserialized copy.
	/// </summary>
	private static GameData m_gameData = new GameData ();

	const string SaveName = "/gameSave0182.gd";
	const string STEAM_CLOUD_FILE_NAME = "HAPPY_ROOM_ACHIEVEMENTS_SAVE_1.02";
	const string SUB_ROOM_FILE_EXT = ".subroom";
	const string DESERT_SUB_ROOM_FILE_EXT = ".dsubroom";
	const string ROOM_FILE_EXT = ".room";
	const string DESERT_ROOM_FILE_EXT = ".droom";

	public const int ROOM_DATA_SAVE_VERSION_1 = 1;
	public const int ROOM_DATA_SAVE_VERSION_2 = 2;

	/// <summary>
	/// Held true while saved objects are recreated; after Load it is cleared by Update a few frames
	/// later, and the room and lab loaders clear it themselves.
	/// </summary>
	public static bool IN_LOAD_GAME = false;
	private static bool m_brokenAchievementsUnlocked = false;


	/// <summary>
	/// Frames counted by Update since Load finished; only meaningful while m_inExitLoadGame is set.
	/// </summary>
	private static int m_counter = 0;
	private static bool m_canSkipCartoon = false;

	private static bool m_inExitLoadGame = false;

	/// <summary>
	/// Holds 132 flags. After Save or ParseData this is the same array as
	/// GameData.m_completedAchievements, so CompleteAchievement writes straight into the saved
	/// data.
	/// </summary>
	private static bool[] m_completedAchievements = new bool[42 + 90];

	/// <summary>
	/// The component survives scene loads, so Update keeps running and the static state is set up
	/// once per object creation.
	/// </summary>
	void Awake(){
		DontDestroyOnLoad (this);

		m_gameData = new GameData();

		Load ();
	}

	void Update(){
		// Load sets the counter to 0; Update raises it to 1, then 2, and on the third Update the
		// check passes and the load flag drops, giving freshly created objects a couple of frames
		// under IN_LOAD_GAME.
		if(m_inExitLoadGame){
			if(m_counter >= 2){
				m_inExitLoadGame = false;
				IN_LOAD_GAME = false;
			}

			m_counter ++;
		}
	}

	public static void SetInLoadGame(bool val){
		IN_LOAD_GAME = val;
	}

	public static void ClearStoryObjects(){
		m_gameData.m_objects.Clear ();
	}

	//list of weapons used ONLY in story mode
	public static void ClearStoryWeapons(){
		// A fresh array of WEAPONS entries, all false, so every story weapon starts closed again;
		// nothing is saved until Save is called.
		m_gameData.m_openedWeaponsStory = new bool[UpgradesGUI.WEAPONS];
	}

	public static void SaveBoughtFullVersion(){
		m_gameData.m_mobileFullVersionBought = true;
		GameSave.Save ();
	}

	public static bool GetBoughtFullVersion(){
		// Guards the read against a null data object.
		if(m_gameData != null)
			return m_gameData.m_mobileFullVersionBought;
		return false;
	}

	public static void Save(){

		// In sandbox or lab destroyer mode the live money and achievement flags are not copied in,
		// so those modes leave the stored story money and achievement values as they were.
		if (!GameMode.GetInSandbox() && GameMode.GetGameMode() != GameMode.M_LAB_DESTROYER) {

			m_gameData.m_euros = PlayerMoney.GetEuros();
			m_gameData.m_dollars = PlayerMoney.GetDollars();

			m_gameData.m_completedAchievements = m_completedAchievements;

		}

		// Raised by one on every save, counting how many times the data has been written.
		m_gameData.m_version ++;

		BinaryFormatter bf = new BinaryFormatter ();

		using FileStream file = File.Open (Application.persistentDataPath + SaveName, FileMode.OpenOrCreate);
		bf.Serialize (file, m_gameData);
		file.Close ();
	}



	public static void Load(){

		Debug.Log("GameSave.Load()");

		bool isLoaded = false;

		// With no file, m_gameData stays the fresh object made in Awake and the defaults branch
		// below fills it.
		if (File.Exists(Application.persistentDataPath + SaveName)){
			GameSave.IN_LOAD_GAME = true;

			BinaryFormatter bf = new BinaryFormatter ();

			using FileStream file = File.Open (Application.persistentDataPath + SaveName, FileMode.Open);

			m_gameData = bf.Deserialize (file) as GameData;
			file.Close ();

			// Must run before the checks below: it upgrades older data and links the achievement
			// array used later.
			ParseData ();

			// Starts the frame countdown in Update that later clears IN_LOAD_GAME.
			m_inExitLoadGame = true;
			m_counter = 0;

			isLoaded = true;

			// Runs at most once per process because of the static flag; a story damage record of
			// 71 or more passes the check.
			if(m_gameData.m_damageRecordStory > 70 && !m_brokenAchievementsUnlocked){
				m_brokenAchievementsUnlocked = true;
				OpenSteamAchievement(A_BEGINNING, 0, 0, true);
				OpenSteamAchievement(A_FIRST_ACHIEVEMENT, 0, 0, true);
				OpenSteamAchievement(A_TUTORIAL_COMPLETED, 0, 0, true);
			}
		}

		// Set on every load, loaded or new, so CartoonShown reports true from here on.
		m_gameData.m_cartoonShown = true;

		if (!isLoaded) {
			// A new save gets one upgrade level of 0 per weapon, then money is reset and the
			// defaults are written to disk at once.
			for(int i = 0; i < UpgradesGUI.WEAPONS; i ++){
				m_gameData.m_upgrades.Add(0);
			}

			PlayerMoney.ResetMoney();

			GameSave.Save();
		} else {
			m_canSkipCartoon = true;
		}

		CheckSteamAchievements ();
	}

	private static void CheckSteamAchievements(){

		// Older saves may hold fewer flags; copying into a 42-long array keeps their values and
		// adds false entries, e.g. a 30-long array keeps indices 0 to 29 and gains 30 to 41.
		// Assumes the array is not null.
		if(m_gameData.m_completedSteamAchievements.Length < TOTAL_STEAM_ACHIEVEMENTS){
			bool[] tempArray = new bool[TOTAL_STEAM_ACHIEVEMENTS];
			for(int i = 0; i < m_gameData.m_completedSteamAchievements.Length; i ++){
				tempArray[i] = m_gameData.m_completedSteamAchievements[i];
			}
			m_gameData.m_completedSteamAchievements = tempArray;
		}

	}

	/// <summary>
	/// Reads the binary room file, turns it into JSON and hands that to the workshop with the name
	/// used as both title and file name; does nothing if the file is missing.
	/// </summary>
	public static void ShareRoom(string name, string roomFilePath, string shareDescription){

		if(File.Exists(roomFilePath)){
			BinaryFormatter bf = new BinaryFormatter ();

			using FileStream file = File.Open (roomFilePath, FileMode.Open);
			RoomData rd = bf.Deserialize (file) as RoomData;
			file.Close ();

			string roomData = JsonUtility.ToJson(rd);

			SteamWorkshop.singleton.SaveToWorkshop(name, roomData, name, shareDescription, new string[]{});
		}

	}

	/// <summary>
	/// Expects a "Canvas" object with a GUIManager; the room stores its objects plus the current
	/// weapon levels.
	/// </summary>
	public static void SaveRoom(string roomName, List<GameObject> objects){

		UpgradesGUI upgradesGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetUpgradesGUI();

		RoomData roomData = new RoomData ();
		if(GameMode.GetGameMode() == GameMode.M_LAB_DESTROYER){
			roomData.m_isSandMode = true;
		}
		roomData.m_roomName = roomName;
		roomData.m_objects = SaveObjectsToList (objects);
		roomData.SetupUpgrades(upgradesGUI.GetWeaponLevels());


		BinaryFormatter bf = new BinaryFormatter ();

		// The file name is the room name plus an extension picked by mode, so a room named "test"
		// becomes "test.room" or, in lab destroyer mode, "test.droom"; a second save under the
		// same name reuses that file.
		string fileName = Application.persistentDataPath + "/" + roomName + ROOM_FILE_EXT;
		if(GameMode.GetGameMode() == GameMode.M_LAB_DESTROYER){
			fileName = Application.persistentDataPath + "/" + roomName + DESERT_ROOM_FILE_EXT;
		}

		using FileStream file = File.Open (fileName, FileMode.OpenOrCreate);
		bf.Serialize (file, roomData);
		file.Close ();
	}

	/// <summary>
	/// Reverses ShareRoom: takes workshop JSON, rebuilds RoomData and stores it as a binary room
	/// file so it can be read like a local room.
	/// </summary>
	public static void SaveSubscribedRoom(string roomData){

		BinaryFormatter bf = new BinaryFormatter ();

		RoomData rd = JsonUtility.FromJson<RoomData>(roomData);

		// Path.GetFileName keeps only the last path segment, so a name like "a/b" becomes "b" and
		// the file lands directly in the data folder.
		string roomName = Path.GetFileName(rd.m_roomName);

		// An empty name, for example one ending in a separator, falls back to a fixed name so the
		// file still gets a base name.
		if(roomName == string.Empty){
			roomName = "no_name";
		}

		string fileName = Application.persistentDataPath + "/" + roomName + SUB_ROOM_FILE_EXT;
		// Sand mode rooms get their own extension so GetWorkshopRoomsList can list them apart from
		// normal rooms.
		if(rd.m_isSandMode){
			fileName = Application.persistentDataPath + "/" + roomName + DESERT_SUB_ROOM_FILE_EXT;
		}

		using FileStream file = File.Open (fileName, FileMode.OpenOrCreate);
		bf.Serialize (file, rd);
		file.Close ();
	}

	/// <summary>
	/// Deletes the room file and its image separately; either may be missing without an error.
	/// </summary>
	public static void DeleteRoom(string roomFilePath, string roomImgFilePath){
		if(File.Exists(roomFilePath)){
			File.Delete(roomFilePath);
		}

		if(File.Exists(roomImgFilePath)){
			File.Delete(roomImgFilePath);
		}
	}

	/// <summary>
	/// Sums PlacementGrid.GetCost over every stored object, e.g. two objects costing 50 and 30 give
	/// 80; a missing file gives 0. Needs a "PlacementGrid" object in the scene.
	/// </summary>
	public static int GetRoomCost(string roomFilePath){
		int cost = 0;
		if(File.Exists(roomFilePath)){
			BinaryFormatter bf = new BinaryFormatter ();

			using FileStream file = File.Open (roomFilePath, FileMode.Open);
			RoomData rd = bf.Deserialize (file) as RoomData;
			file.Close ();

			PlacementGrid placementGrid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

			for(int i = 0; i < rd.m_objects.Count; i ++){
				ObjectType objType = rd.m_objects[i];

				cost += placementGrid.GetCost(objType.type);
			}
		}
		return cost;
	}

	public static bool[] GetUsedWeapons(string roomFilePath){
		// One flag per weapon, all false by default; a missing file returns this all-false array.
		bool[] usedWeapons = new bool[UpgradesGUI.WEAPONS];
		if(File.Exists(roomFilePath)){
			BinaryFormatter bf = new BinaryFormatter ();

			using FileStream file = File.Open (roomFilePath, FileMode.Open);
			RoomData rd = bf.Deserialize (file) as RoomData;
			file.Close ();

			PlacementGrid placementGrid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

			for(int i = 0; i < rd.m_objects.Count; i ++){
				ObjectType objType = rd.m_objects[i];

				// The stored object type is used directly as a weapon index, so it must be below
				// UpgradesGUI.WEAPONS.
				usedWeapons[objType.type] = true;
			}
		}
		return usedWeapons;
	}


	public static List<int> GetUsedUpgrades(string roomFilePath){
		List<int> usedUpgrades = new List<int>();

		if(File.Exists(roomFilePath)){
			BinaryFormatter bf = new BinaryFormatter ();

			using FileStream file = File.Open (roomFilePath, FileMode.Open);
			RoomData rd = bf.Deserialize (file) as RoomData;
			file.Close ();

			// Returns the weapon levels stored in the room file; a missing file gives an empty
			// list.
			usedUpgrades = rd.m_weaponsLevels;
		}
		return usedUpgrades;
	}

	public static void LoadRoom(string roomFilePath){
		if(File.Exists(roomFilePath)){
			GameSave.IN_LOAD_GAME = true;
			
			BinaryFormatter bf = new BinaryFormatter ();
			
			using FileStream file = File.Open (roomFilePath, FileMode.Open);
			
			RoomData rd = bf.Deserialize (file) as RoomData;
			file.Close ();
			
			PlacementGrid placementGrid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

			// Clears the grid first so the room replaces the current layout rather than adding to
			// it.
			placementGrid.DoCLearAllSilent();
			
			for(int i = 0; i < rd.m_objects.Count; i ++){
				ObjectType objType = rd.m_objects[i];
				
				// Only x and y are kept; z is forced to 0 so every object sits on the grid plane.
				Vector3 _pos = new Vector3(objType.pos.x, objType.pos.y, 0);

				GameObject obj = placementGrid.CreateObject(objType.type, objType.rotation, _pos, false, true, objType.placementType, objType.scale, objType.rotationSpeed);
				// After each object is created, its grid cost is added back to dollars when a
				// teleport count above one is reported, or when the new mini laser or tesla is
				// linked to a partner.
				if(objType.type == PlacementGrid.TELEPORT){
					if(TeleportManager.instance.teleportCount > 1){
						//decrease cost
						PlayerMoney.IncDollars(Game.instance.placementGrid.GetCost(objType.type));
					}
				}else if(objType.type == PlacementGrid.MINI_LASER){
					if(obj.GetComponent<MiniLaser>().connectedLaser != null){
						PlayerMoney.IncDollars(Game.instance.placementGrid.GetCost(objType.type));
					}
				}else if(objType.type == PlacementGrid.TESLA){
					if(obj.GetComponent<Tesla>().connectedLightning != null){
						PlayerMoney.IncDollars(Game.instance.placementGrid.GetCost(objType.type));
					}
				}
				
			}
			
			GameSave.IN_LOAD_GAME = false;
		}
	}

	public static List<string> GetRoomsList(){

		List<string> retVal = new List<string>();

		string extension = "*" + ROOM_FILE_EXT;
		if(GameMode.GetGameMode() == GameMode.M_LAB_DESTROYER){
			extension = "*" + DESERT_ROOM_FILE_EXT;
		}

		string[] fileArray = Directory.GetFiles(Application.persistentDataPath + "/", extension);
		
		foreach(string file in fileArray){
			retVal.Add(file);
		} 

		return retVal;
	}

	public static List<string> GetWorkshopRoomsList(){
		
		List<string> retVal = new List<string>();
		
		string extension = "*" + SUB_ROOM_FILE_EXT;
		if(GameMode.GetGameMode() == GameMode.M_LAB_DESTROYER){
			extension = "*" + DESERT_SUB_ROOM_FILE_EXT;
		}

		string[] fileArray = Directory.GetFiles(Application.persistentDataPath + "/", "*" + extension);
		
		foreach(string file in fileArray){
			retVal.Add(file);
		} 
		
		return retVal;
	}

	public static void LoadLabStory(){
		PlacementGrid placementGrid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
		//load objects
		GameSave.IN_LOAD_GAME = true;
		// Rebuilds the story layout from the saved object list while IN_LOAD_GAME is true.
		for(int i = 0; i < m_gameData.m_objects.Count; i ++){
			ObjectType obj = m_gameData.m_objects[i];
			Vector3 _pos = new Vector3(obj.pos.x, obj.pos.y, 0);

			placementGrid.CreateObject(obj.type, obj.rotation, _pos, false, false, obj.placementType, obj.scale, obj.rotationSpeed);
		}
		GameSave.IN_LOAD_GAME = false;
		
		GUIManager gui = GameObject.Find("Canvas").GetComponent<GUIManager>();
		gui.GetUpgradesGUI().SetWeaponLevels(m_gameData.m_upgrades);
		// Achievement visibility steps up with tutorial progress: stage 5, for example, calls with
		// 1 and then 2, and stage 7 or more also calls with 4.
		gui.GetBaseGUI().SetVisibleAchievements(1);

		if (m_gameData.m_tutorialProgress >= GameSave.TUTORIAL_3) {
			gui.GetBaseGUI().SetVisibleAchievements(2);
		}

		if (m_gameData.m_tutorialProgress >= GameSave.TUTORIAL_7) {
			gui.GetBaseGUI().SetVisibleAchievements(4);
		}
		
		gui.GetAchievementProgress().UpdateProgress();

		gui.GetHealthGUI().SetRecordDamage(m_gameData.m_damageRecordStory, false, true);
	}

	/// <summary>
	/// Like LoadLabStory but for sandbox: weapons are maxed and all opened, the sandbox damage
	/// record is shown, tutorial and achievement UI are hidden, and euros are zeroed.
	/// </summary>
	public static void LoadLabSandbox(){
		PlacementGrid placementGrid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
		//load objects
		GameSave.IN_LOAD_GAME = true;
		for(int i = 0; i < m_gameData.m_objectsSandbox.Count; i ++){
			ObjectType obj = m_gameData.m_objectsSandbox[i];
			Vector3 _pos = new Vector3(obj.pos.x, obj.pos.y, 0);
			
			placementGrid.CreateObject(obj.type, obj.rotation, _pos, false, false, obj.placementType, obj.scale, obj.rotationSpeed);
		}
		GameSave.IN_LOAD_GAME = false;
		
		GUIManager gui = GameObject.Find("Canvas").GetComponent<GUIManager>();
		gui.GetUpgradesGUI().SetWeaponLevelsToMax();
		gui.GetBaseGUI().SetVisibleAchievements(0);
		gui.GetBaseGUI().ShowSendboxLabel();
		gui.GetHealthGUI().SetRecordDamage(m_gameData.m_damageRecordSandbox, false, true);
		gui.GetHealthGUI().HideWeaponsBar();
		gui.GetBuildingGUI().OpenAllWeapons();
		gui.HideTutorialHolder();
		gui.GetAchievementProgress().Hide();
		
		PlayerMoney.ZeroEuros();
	}

	public static void LoadDestroyer(){
		PlacementGrid placementGrid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
		//load objects
		GameSave.IN_LOAD_GAME = true;

		// This list can be null in saved data, so it is checked before use, unlike the story and
		// sandbox lists.
		if(m_gameData.m_objectsDestroer != null){
			for(int i = 0; i < m_gameData.m_objectsDestroer.Count; i ++){
				ObjectType obj = m_gameData.m_objectsDestroer[i];
				Vector3 _pos = new Vector3(obj.pos.x, obj.pos.y, 0);
				
				placementGrid.CreateObject(obj.type, obj.rotation, _pos, false, false, obj.placementType, obj.scale, obj.rotationSpeed);
			}
		}
		
		GameSave.IN_LOAD_GAME = false;
		
		GUIManager gui = GameObject.Find("Canvas").GetComponent<GUIManager>();
		gui.GetUpgradesGUI().SetWeaponLevelsToMax();
		gui.GetBaseGUI().SetVisibleAchievements(0);
		gui.GetBaseGUI().ShowDesertLabel();
		// A fixed record is shown instead of a stored one; it matches the story damage threshold
		// used by IsDesertModeAvailable.
		gui.GetHealthGUI().SetRecordDamage(16100, false, true);
		gui.GetHealthGUI().HideWeaponsBar();
		gui.GetBuildingGUI().OpenAllWeapons();
		gui.HideTutorialHolder();
		gui.GetAchievementProgress().Hide();
		
		PlayerMoney.ZeroEuros();
	}

	public static void ParseData(){

		// A null story weapon array marks data saved before story fields existed; such data gets a
		// fresh array and its old general damage record becomes the story record.
		if(m_gameData.m_openedWeaponsStory == null){
			m_gameData.m_openedWeaponsStory = new bool[UpgradesGUI.WEAPONS];
			m_gameData.m_damageRecordStory = m_gameData.m_damageRecord;
		}

		if(m_gameData.m_fatalitiesCount == null){
			m_gameData.m_fatalitiesCount = new int[UpgradesGUI.WEAPONS];
		}

		// Pushes the stored money into PlayerMoney so the live balance matches the save.
		PlayerMoney.LoadMoney (m_gameData.m_dollars, m_gameData.m_euros);

		// From here the static array and the saved array are one object.
		m_completedAchievements = m_gameData.m_completedAchievements;

		Debug.Log(m_gameData.m_testBool123);
	}

	/// <summary>
	/// Returns the first incomplete index at or after startFrom, or ACHIEVEMENTS_ORDER.Count when
	/// all remaining ones are done; e.g. with 0 and 1 complete, startFrom 0 gives 2. Relies on that
	/// count not exceeding the 132-entry array.
	/// </summary>
	public static int GetNextAchievementId(int startFrom){
		for(int i = startFrom; i < BaseAchievement.ACHIEVEMENTS_ORDER.Count; i ++){
			if(!m_completedAchievements[i]){
				return i;
			}
		}

		return BaseAchievement.ACHIEVEMENTS_ORDER.Count;
	}

	/// <summary>
	/// Setting replaces the whole data object; the static achievement array is linked to it again
	/// only by ParseData or Save.
	/// </summary>
	public static GameData gameData{
		get{
			return m_gameData;
		}
		set{
			m_gameData = value;
		}
	}

	/// <summary>
	/// Copies the first WEAPONS entries, so the input must hold at least that many.
	/// </summary>
	public static void SetUpgrades(int[] upgrades){
		m_gameData.m_upgrades.Clear ();

		for (int i = 0; i < UpgradesGUI.WEAPONS; i ++) {
			m_gameData.m_upgrades.Add(upgrades[i]);
		}


	}

	/// <summary>
	/// Each object must carry GridElement and BaseWeapon components; it records transform, weapon
	/// type, placement and rotation speed in list order.
	/// </summary>
	public static List<ObjectType> SaveObjectsToList(List<GameObject> objects){
		List<ObjectType> retVal = new List<ObjectType>();

		for (int i = 0; i < objects.Count; i++) {
			
			GameObject tempObj = objects[i];
			GridElement element = tempObj.GetComponent<GridElement>();
			
			ObjectType objType = new ObjectType();
			
			objType.pos = tempObj.transform.position;
			objType.scale = tempObj.transform.localScale;
			objType.rotation = tempObj.transform.rotation;
			
			objType.type = element.GetWeaponType();
			objType.placementType = element.GetMyPlacement();
			objType.rotationSpeed = tempObj.GetComponent<BaseWeapon>().m_rotationSpeed;
			
			retVal.Add(objType);
		}

		return retVal;
	}

	/// <summary>
	/// The old list is emptied and then replaced by a new one, so any other holder of the old list
	/// sees it empty.
	/// </summary>
	public static void SetObjects(List<GameObject> objects){
		m_gameData.m_objects.Clear ();
		m_gameData.m_objects = SaveObjectsToList (objects);
	}

	/// <summary>
	/// Same capture as SaveObjectsToList, but written into the existing sandbox list.
	/// </summary>
	public static void SetSandboxObjects(List<GameObject> objects){
		m_gameData.m_objectsSandbox.Clear ();
		
		for(int i = 0; i < objects.Count; i ++){
			
			GameObject tempObj = objects[i];
			GridElement element = tempObj.GetComponent<GridElement>();
			
			ObjectType objType = new ObjectType();
			
			objType.pos = tempObj.transform.position;
			objType.scale = tempObj.transform.localScale;
			objType.rotation = tempObj.transform.rotation;
			
			objType.type = element.GetWeaponType();
			objType.placementType = element.GetMyPlacement();
			objType.rotationSpeed = tempObj.GetComponent<BaseWeapon>().m_rotationSpeed;
			
			m_gameData.m_objectsSandbox.Add(objType);
		}
	}

	public static void SetDestroyerModeObjects(List<GameObject> objects){
		// Creates the list when absent, since this list can be null in saved data.
		if(m_gameData.m_objectsDestroer == null){
			m_gameData.m_objectsDestroer = new List<ObjectType>();
		}

		m_gameData.m_objectsDestroer.Clear ();
		
		for(int i = 0; i < objects.Count; i ++){
			
			GameObject tempObj = objects[i];
			GridElement element = tempObj.GetComponent<GridElement>();
			
			ObjectType objType = new ObjectType();
			
			objType.pos = tempObj.transform.position;
			objType.scale = tempObj.transform.localScale;
			objType.rotation = tempObj.transform.rotation;
			
			objType.type = element.GetWeaponType();
			objType.placementType = element.GetMyPlacement();
			objType.rotationSpeed = tempObj.GetComponent<BaseWeapon>().m_rotationSpeed;
			
			m_gameData.m_objectsDestroer.Add(objType);
		}
	}

	public static void CompleteAchievement(int id){
		// Writes into the shared array, so it reaches disk on the next Save; the id must be below
		// 132.
		m_completedAchievements[id] = true;
	}

	public static uint GetCompletedAchievementNum(){
		uint retVal = 0;

		// Counts over all 132 flags, not only those in ACHIEVEMENTS_ORDER.
		for(int i = 0; i < 42 + 90; i ++){
			if(m_completedAchievements[i]){
				retVal ++;
			}
		}

		return retVal;
	}

	public static bool CartoonShown(){
		return m_gameData.m_cartoonShown;
	}

	public static void SetCartoonShown(){
		m_gameData.m_cartoonShown = true;
	}

	public static int GetTutorialProgress(){
		return m_gameData.m_tutorialProgress;
	}

	public static void SetTutorialProgress2(int val){
		// Prints the value and stores it without saving.
		print (val);
		m_gameData.m_tutorialProgress = val;
	}

	public static bool IsSteamAchievementOpened(int id){
		// Only these three ids read the stored flags; any other id gives false.
		if(id == A_BEGINNING || id == A_FIRST_ACHIEVEMENT || id == A_TUTORIAL_COMPLETED){
			return m_gameData.m_completedSteamAchievements[id];
		}

		return false;
	}

	public static bool IsSandboxAvaible(){
		return m_gameData.m_sandboxAvaible;
	}

	/// <summary>
	/// Shows the unlock message and saves only the first time; later calls change nothing. Needs a
	/// "Canvas" object with a GUIManager.
	/// </summary>
	public static void OpenSandbox(){
		if(!m_gameData.m_sandboxAvaible){
			GameObject.Find("Canvas").GetComponent<GUIManager>().ShowSandboxOpen();
			
			m_gameData.m_sandboxAvaible = true;
			
			GameSave.Save();
		}
	}

	public static void OpenDesertMode(){
		if(!m_gameData.m_desertAvaible){
			// The message is skipped when the canvas has no GUIManager, so the mode can still open
			// from scenes without that UI; a "Canvas" object must still exist.
			if(GameObject.Find("Canvas").GetComponent<GUIManager>() != null){
				GameObject.Find("Canvas").GetComponent<GUIManager>().ShowDesertOpen();
			}
			
			// Marks the first start so IsDesertFirstStart reports true until SetDesertFirstStart
			// clears it.
			m_gameData.m_desertFirstStart = true;
			
			m_gameData.m_desertAvaible = true;
			
			GameSave.Save();
		}
	}

	public static bool IsDesertModeAvailable(){

		// Checking also unlocks: a story record above 16100 opens the mode here, which shows the
		// message and saves.
		if(!m_gameData.m_desertAvaible && m_gameData.m_damageRecordStory > 16100f){
			OpenDesertMode();
		}
		
		return m_gameData.m_desertAvaible;
	}

	public static bool IsDesertFirstStart(){
		return m_gameData.m_desertFirstStart;
	}

	public static void SetDesertFirstStart(bool _val = false){
		m_gameData.m_desertFirstStart = _val;
	}

	public static List<int> GetOpenSkins(){
		// Creates the list when absent and returns a copy, so callers edit the copy and must call
		// SetOpenSkins to store changes.
		if(m_gameData.m_openSkins == null){
			m_gameData.m_openSkins = new List<int>();
		}
		
		return new List<int>(m_gameData.m_openSkins);
	}
	
	public static void SetOpenSkins(List<int> _list){
		// Stores a copy of the given list and saves at once.
		m_gameData.m_openSkins = new List<int>(_list);
		Save();
	}

	public static int GetCurrentSkin(){
		return m_gameData.m_currentSkin;
	}
	
	public static void SetCurrentSkin(int _index){
		m_gameData.m_currentSkin = _index;
		Save();
	}

	public static List<int> GetOpenHats(){
		// Same as skins: created when absent, returned as a copy.
		if(m_gameData.m_openHats == null){
			m_gameData.m_openHats = new List<int>();
		}
		
		return new List<int>(m_gameData.m_openHats);
	}
	
	public static void SetOpenHats(List<int> _list){
		m_gameData.m_openHats = new List<int>(_list);
		Save();
	}

	public static int GetCurrentHat(){
		return m_gameData.m_currentHat;
	}
	
	public static void SetCurrentHat(int _index){
		m_gameData.m_currentHat = _index;
		Save();
	}

	/// <summary>
	/// Overwrites all eight records as given and saves, so callers pass the values they want kept.
	/// </summary>
	public static void SetRecords(float _top, float _left, float _right, int _clockwise, int _counterclockwise, float _distTraveled, float _maxSpeed, float _flightTime){
		m_gameData.m_topRecord = _top;
		m_gameData.m_leftRecord = _left;
		m_gameData.m_rightRecord = _right;
		m_gameData.m_clockwiseRecord = _clockwise;
		m_gameData.m_counterClockwiseRecord = _counterclockwise;
		m_gameData.m_distanceTraveledRecord = _distTraveled;
		m_gameData.m_maxSpeedRecord = _maxSpeed;
		m_gameData.m_flightTimeRecord = _flightTime;
		
		Save();
	}

	public static void OpenSteamAchievement(int id, uint param1 = 0, uint param2 = 0, bool doSave = true){
	}

	private static void CheckAllFatalitiesOpened(){
		// True only when every one of the 28 weapon fatality flags is set; the boss flag follows
		// from that.
		bool allOpened = m_gameData.m_completedSteamAchievements[A_BULETALITY] && 
						m_gameData.m_completedSteamAchievements[A_Plasmality] && 
						m_gameData.m_completedSteamAchievements[A_Bladeality] && 
						m_gameData.m_completedSteamAchievements[A_Sawality] && 
						m_gameData.m_completedSteamAchievements[A_Portality] && 
						m_gameData.m_completedSteamAchievements[A_Fireality] && 
						m_gameData.m_completedSteamAchievements[A_Rocketality] && 
						m_gameData.m_completedSteamAchievements[A_Blackholeality] && 
						m_gameData.m_completedSteamAchievements[A_Bombality] && 
						m_gameData.m_completedSteamAchievements[A_Lightningality] && 
						m_gameData.m_completedSteamAchievements[A_Gravitality] && 
						m_gameData.m_completedSteamAchievements[A_Maceality] && 
						m_gameData.m_completedSteamAchievements[A_Shurikenality] && 
						m_gameData.m_completedSteamAchievements[A_Piranhality] && 
						m_gameData.m_completedSteamAchievements[A_Shotgunality] && 
						m_gameData.m_completedSteamAchievements[A_Discality] && 
						m_gameData.m_completedSteamAchievements[A_Laserality] && 
						m_gameData.m_completedSteamAchievements[A_Fatality] && 
						m_gameData.m_completedSteamAchievements[A_Stakeality] && 
						m_gameData.m_completedSteamAchievements[A_Poisonality] && 
						m_gameData.m_completedSteamAchievements[A_Spikeality] && 
						m_gameData.m_completedSteamAchievements[A_Monstrality] &&
						m_gameData.m_completedSteamAchievements[A_Frozenality] && 
						m_gameData.m_completedSteamAchievements[A_Grenadality] && 
						m_gameData.m_completedSteamAchievements[A_Wallality] && 
						m_gameData.m_completedSteamAchievements[A_Springality] && 
						m_gameData.m_completedSteamAchievements[A_Crossbowality] && 
						m_gameData.m_completedSteamAchievements[A_Minality];


		if(allOpened){
			OpenSteamAchievement(A_boss);
		}
	}

	public static void ResetTutorialProgress(){
		m_gameData.m_tutorialProgress = TUTORIAL_0;
	}

	public static void OpenStoryWeapon(int id){
		m_gameData.m_openedWeaponsStory [id] = true;
	}

	public static void UpdateLabStoryDamageRecord(int val){
		m_gameData.m_damageRecordStory = val;
	}

	public static void UpdateLabSandboxDamageRecord(int val){
		m_gameData.m_damageRecordSandbox = val;
	}

	public static int GetDamageRecord(){
		return m_gameData.m_damageRecordStory;
	}

	public static int GetDamageRecordSandbox(){
		return m_gameData.m_damageRecordSandbox;
	}

	public static bool CanSkipCartoon(){
		return m_canSkipCartoon;
	}

	public static void ResetStoryProgress(){
		// Clears story objects, upgrades, achievements, money and story record, leaving sandbox,
		// desert, skins and hats as they are.
		m_gameData.m_objects.Clear();

		m_gameData.m_upgrades.Clear ();

		for (int i = 0; i < UpgradesGUI.WEAPONS; i ++) {
			m_gameData.m_upgrades.Add(0);
		}

		// The shared array is cleared in place and linked back to the data so both views agree.
		for(int i = 0; i < 42 + 90; i ++){
			m_completedAchievements[i] = false;
		}
		m_gameData.m_completedAchievements = m_completedAchievements;

		m_gameData.m_euros = 0;
		m_gameData.m_dollars = PlayerMoney.START_DOLLARS;
		m_gameData.m_damageRecordStory = 0;
		// Resets PlayerMoney before saving, since Save in story mode copies the live money into
		// the data.
		PlayerMoney.ResetMoney();

		Save ();
	}

	public static void IncFatalityCounter(int weaponId){
		// weaponId must be below the array length, which ParseData sets to WEAPONS when the array
		// is missing.
		m_gameData.m_fatalitiesCount[weaponId] ++;
	}

	public static int GetFatalityCounter(int weaponId){
		return m_gameData.m_fatalitiesCount[weaponId];
	}

	public static bool GetViralShown(){
		return m_gameData.m_viralShown;
	}

	public static void SetViralShown(){
		m_gameData.m_viralShown = true;
	}

}
