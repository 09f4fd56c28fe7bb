using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The building grid. It creates weapons from its prefab per type, keeps the ones on the grid as
/// its children, moves the selected one with the pointer and tells it whether it may stand there
/// (not over another weapon), and hands presses to GridElement.MouseDown.
/// </summary>
public class PlacementGrid : MonoBehaviour {
	public const int TELEPORT = 8;
	public const int AXE = 9;
	public const int SAW = 10;
	public const int TESLA = 13;
	public const int BARREL = 18;
	public const int DISCO = 23;
	public const int MINI_LASER = 34;

	[SerializeField]
	private GameObject[] m_weaponPrefabs = new GameObject[UpgradesGUI.WEAPONS];

	[SerializeField]
	private GameObject m_goldenBackPref;

	List<GameObject> m_objects = new List<GameObject>();
	GameObject m_currObject = null;
	bool m_createNewAfterPlace = false;
	bool m_ignoreSelection = false;
	bool m_wasMouseDown = false;

	void Awake(){
		// The weapons on the grid outlive game_scene and empty_scene, as Game does.
		DontDestroyOnLoad(gameObject);
	}

	public void Initialise(){
		m_objects.Clear();
		m_currObject = null;
		m_ignoreSelection = false;
		m_wasMouseDown = Input.GetKey("mouse 0");
	}

	void Update(){
		bool mouseDown = Input.GetKey("mouse 0");
		bool pressed = mouseDown && !m_wasMouseDown;
		m_wasMouseDown = mouseDown;

		if(m_ignoreSelection || Game.state != Game.BUILD_MODE){
			return;
		}

		if(m_currObject != null){
			Vector3 pos = Input.mousePosition;
			m_currObject.transform.position = new Vector3(pos.x, pos.y, 0f);
			m_currObject.GetComponent<GridElement>().SetCanBePlaced(!IsOverOtherWeapon(m_currObject));
		}

		if(pressed){
			if(m_currObject != null){
				GridElement placing = m_currObject.GetComponent<GridElement>();
				placing.MouseDown(m_createNewAfterPlace);
				if(placing.GetState() == GridElement.BUILDING_IDLE){
					CountStanding(placing.gameObject, true);
				}
			} else {
				GameObject weapon = GetWeaponAt(Input.mousePosition);
				if(weapon != null){
					weapon.GetComponent<GridElement>().MouseDown(false);
				}
			}
		}
	}

	bool IsOverOtherWeapon(GameObject obj){
		Bounds bounds = obj.GetComponent<BoxCollider2D>().bounds;
		foreach(GameObject other in m_objects){
			if(other == obj || other.GetComponent<GridElement>().GetState() != GridElement.BUILDING_IDLE){
				continue;
			}
			Bounds b = other.GetComponent<BoxCollider2D>().bounds;
			if(bounds.min.x < b.max.x && bounds.max.x > b.min.x && bounds.min.y < b.max.y && bounds.max.y > b.min.y){
				return true;
			}
		}
		return false;
	}

	GameObject GetWeaponAt(Vector3 point){
		foreach(GameObject obj in m_objects){
			Bounds b = obj.GetComponent<BoxCollider2D>().bounds;
			if(point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y){
				return obj;
			}
		}
		return null;
	}

	/// <summary>
	/// Creates a weapon of TYPE. MOVING: it starts following the pointer, and is paid when placed.
	/// CHARGE: its cost is charged now.
	/// </summary>
	public GameObject CreateObject(int type, Quaternion rot, Vector3 pos, bool moving = false, bool charge = false, int placement = GridElement.PLACEMENT_NONE, Vector3 scale = default(Vector3), float rotationSpeed = 0f){
		GameObject obj = Instantiate(m_weaponPrefabs[type], pos, rot);
		obj.name = m_weaponPrefabs[type].name;
		obj.transform.SetParent(transform);
		if(scale != Vector3.zero){
			obj.transform.localScale = scale;
		}

		GridElement element = obj.GetComponent<GridElement>();
		element.SetWeaponType(type);
		element.SetMyPlacement(placement);
		BaseWeapon weapon = obj.GetComponent<BaseWeapon>();
		weapon.m_rotationSpeed = rotationSpeed;

		bool joined = JoinPair(type, weapon);
		m_objects.Add(obj);
		if(type == TELEPORT){
			TeleportManager.instance.teleportCount ++;
		}
		if(charge){
			PlayerMoney.DecDollars(GetCost(type));
		}

		if(moving){
			// A part that joins one standing alone completes a pair that is paid for already.
			weapon.needCharge = !charge && !joined;
			SelectObject(obj, -1, false);
		} else {
			element.Init();
			CountStanding(obj, true);
		}
		element.SetPlacementCollider();
		return obj;
	}

	/// <summary>
	/// Joins WEAPON to the part of its pair that stands alone, if there is one; a teleport joins
	/// the odd one out. A pair costs one price.
	/// </summary>
	bool JoinPair(int type, BaseWeapon weapon){
		if(type == TELEPORT){
			return TeleportManager.instance.IsTeleportAvailable();
		}
		BaseWeapon lone = GetLonePart(type);
		if(lone != null){
			lone.m_partner = weapon;
			weapon.m_partner = lone;
		}
		return lone != null;
	}

	/// <summary>
	/// A Tesla or mini laser of TYPE without its partner, or null.
	/// </summary>
	public BaseWeapon GetLonePart(int type){
		if(type != TESLA && type != MINI_LASER){
			return null;
		}
		foreach(GameObject obj in m_objects){
			BaseWeapon weapon = obj.GetComponent<BaseWeapon>();
			if(obj.GetComponent<GridElement>().GetWeaponType() == type && weapon.m_partner == null){
				return weapon;
			}
		}
		return null;
	}

	/// <summary>
	/// OBJ starts or stops standing on the grid; its button's counter follows.
	/// </summary>
	void CountStanding(GameObject obj, bool standing){
		int type = obj.GetComponent<GridElement>().GetWeaponType();
		if(standing){
			WeaponsCounter.Inc(type);
		} else {
			WeaponsCounter.Dec(type);
		}
		Game.instance.buildingGUI.ShowCounter(type, false);
	}

	/// <summary>
	/// A new weapon under the pointer, as its button gives it; once placed, another one follows.
	/// </summary>
	public GameObject CreateObjectInMousePos(int type){
		if(m_currObject != null){
			DeleteCurrObject();
		}
		GameObject obj = CreateSecondPart(type, false);
		m_createNewAfterPlace = true;
		return obj;
	}

	/// <summary>
	/// A weapon under the pointer with its prefab's placement, rotation and spin. CHARGE: its cost
	/// is charged now.
	/// </summary>
	GameObject CreateSecondPart(int type, bool charge){
		Vector3 pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
		GameObject pref = m_weaponPrefabs[type];
		return CreateObject(type, pref.transform.rotation, pos, true, charge, pref.GetComponent<GridElement>().GetMyPlacementMode(), Vector3.zero, pref.GetComponent<BaseWeapon>().m_rotationSpeed);
	}

	/// <summary>
	/// The second part of a pair. GridElement has just given back the first part's price, so the
	/// pair's price is charged again with the second part.
	/// </summary>
	public void CreateTeleport(){
		CreateSecondPart(TELEPORT, true);
	}

	public void CreateLightning(){
		CreateSecondPart(TESLA, true);
	}

	public void CreateMinilaser(){
		CreateSecondPart(MINI_LASER, true);
	}

	void CreateBarrelWithDirection(int direction){
		GameObject obj = CreateObjectInMousePos(BARREL);
		obj.GetComponent<BarrelHolder>().m_direction = direction;
		obj.transform.eulerAngles = new Vector3(0f, 0f, 90f * direction);
	}

	public void CreateBarrel(){
		CreateBarrelWithDirection(0);
	}

	public void CreateBarrelU(){
		CreateBarrelWithDirection(1);
	}

	public void CreateBarrelL(){
		CreateBarrelWithDirection(2);
	}

	public void CreateBarrelD(){
		CreateBarrelWithDirection(3);
	}

	void CreateSpinning(int type, float sign){
		GameObject obj = CreateObjectInMousePos(type);
		BaseWeapon weapon = obj.GetComponent<BaseWeapon>();
		weapon.m_rotationSpeed = Mathf.Abs(weapon.m_rotationSpeed) * sign;
	}

	public void CreateSaw(){
		CreateSpinning(SAW, 1f);
	}

	public void CreateSawR(){
		CreateSpinning(SAW, -1f);
	}

	public void CreateAxe(){
		CreateSpinning(AXE, 1f);
	}

	public void CreateAxeReverse(){
		CreateSpinning(AXE, -1f);
	}

	/// <summary>
	/// Makes OBJ the weapon that follows the pointer. PICKED: a placed weapon taken up again.
	/// </summary>
	public void SelectObject(GameObject obj, int type, bool picked){
		m_currObject = obj;
		m_createNewAfterPlace = false;
		GridElement element = obj.GetComponent<GridElement>();
		element.SetState(GridElement.BUILDING_MOVING);
		if(picked){
			element.ShowSelection();
			CountStanding(obj, false);
		}
	}

	public void UpdateBaseRotation(){
	}

	public void ResetCurrObject(){
		if(m_currObject != null){
			m_currObject.GetComponent<GridElement>().HideSelection();
		}
		m_currObject = null;
	}

	public void ResetSelection(){
		foreach(GameObject obj in m_objects){
			obj.GetComponent<GridElement>().HideSelection();
		}
	}

	void RemoveObject(GameObject obj, bool refund){
		int type = obj.GetComponent<GridElement>().GetWeaponType();
		BaseWeapon weapon = obj.GetComponent<BaseWeapon>();
		// A pair's price is given back with the last of its parts.
		bool last = type == TELEPORT ? TeleportManager.instance.IsTeleportAvailable() : weapon.m_partner == null;
		if(refund && !weapon.needCharge && last){
			PlayerMoney.IncDollars(GetCost(type));
		}
		m_objects.Remove(obj);
		if(obj.GetComponent<GridElement>().GetState() == GridElement.BUILDING_IDLE){
			CountStanding(obj, false);
		}
		if(WeaponsCounter.Get(type) == 0){
			Game.instance.buildingGUI.EnableButton(type);
		}
		if(type == TELEPORT){
			TeleportManager.instance.teleportCount --;
		}
		if(weapon.m_partner != null){
			weapon.m_partner.m_partner = null;
		}
		if(obj == m_currObject){
			m_currObject = null;
		}
		Destroy(obj);
	}

	public void DeleteCurrObject(){
		if(m_currObject != null){
			RemoveObject(m_currObject, true);
		}
	}

	public void TrySellSelectedWeapon(){
		DeleteCurrObject();
	}

	public void DoCLearAllSilent(){
		foreach(GameObject obj in m_objects.ToArray()){
			RemoveObject(obj, false);
		}
	}

	public void IgnoreSelection(){
		m_ignoreSelection = true;
	}

	public void StopIgnoreSelection(){
		m_ignoreSelection = false;
	}

	public bool IsHaveLockedWeapon(){
		if(!LockWeaponForMobile.isLock){
			return false;
		}
		foreach(GameObject obj in m_objects){
			if(LockWeaponForMobile.IsWeaponInLockList(obj)){
				return true;
			}
		}
		return false;
	}

	public void DeleteLockedWeapon(){
		foreach(GameObject obj in m_objects.ToArray()){
			if(LockWeaponForMobile.IsWeaponInLockList(obj)){
				RemoveObject(obj, true);
			}
		}
	}

	public void AllWeaponsPlayMode(){
		foreach(GameObject obj in m_objects){
			obj.GetComponent<GridElement>().SetCollisionCollider();
			obj.GetComponent<BoxCollider2D>().enabled = true;
			obj.GetComponent<BaseWeapon>().PlayMode();
		}
	}

	public void AllWeaponsBuildingMode(){
		foreach(GameObject obj in m_objects){
			obj.GetComponent<BaseWeapon>().BuildingMode();
			obj.GetComponent<GridElement>().SetPlacementCollider();
		}
	}

	public void DisableWeaponCollider(){
		foreach(GameObject obj in m_objects){
			obj.GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public GameObject GetDisco(){
		foreach(GameObject obj in m_objects){
			if(obj.GetComponent<GridElement>().GetWeaponType() == DISCO){
				return obj;
			}
		}
		return null;
	}

	public int GetCost(int type){
		return m_weaponPrefabs[type].GetComponent<BaseWeapon>().m_cost;
	}

	public GameObject GetGoldenBackPref(){
		return m_goldenBackPref;
	}

	/// <summary>
	/// The weapons that stand on the grid, without the one that follows the pointer.
	/// </summary>
	public List<GameObject> GetPlacedObjects(){
		List<GameObject> placed = new List<GameObject>();
		foreach(GameObject obj in m_objects){
			if(obj.GetComponent<GridElement>().GetState() == GridElement.BUILDING_IDLE){
				placed.Add(obj);
			}
		}
		return placed;
	}

	public void _SaveObjects(){
		GameSave.SetObjects(GetPlacedObjects());
		GameSave.Save();
	}

	public void _SaveSandboxObjects(){
		GameSave.SetSandboxObjects(GetPlacedObjects());
		GameSave.Save();
	}

	public void _SaveDestroyerObjects(){
		GameSave.SetDestroyerModeObjects(GetPlacedObjects());
		GameSave.Save();
	}
}
