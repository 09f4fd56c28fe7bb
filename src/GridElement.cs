/*
 * Controls one weapon piece on the placement grid, which is in one of two states. While moving, it
 * shows a tinted quad and its radius. While idle, it is placed, and the quad and radius are
 * hidden. MouseDown drives the cycle: a click on an idle piece hands it to the PlacementGrid as
 * the selected object. A click on a moving piece whose quad is green places the weapon and may
 * spawn a linked piece or a new copy. The quad colour doubles as state: SetCanBePlaced writes
 * green or red, and IsCanBePlaced and MouseDown read it back. Awake finds the grid, Start finds
 * the child objects, and SetState fetches the collider on first use.
 */
using UnityEngine;

public class GridElement : MonoBehaviour {

    /// <summary>
    /// Size in grid units, where one unit is 0.05 world units; SetupQuad scales the default 40x20
    /// to a 2x1 quad.
    /// </summary>
    public int sizeX = 40;
    public int sizeY = 20;

    public const int BUILDING_MOVING = 1;
    public const int BUILDING_IDLE = 2;

    /// <summary>
    /// Kept through SetMyPlacement, SetMyPlacementMode and CopyData; within this class the values
    /// are only stored and copied.
    /// </summary>
    public const int PLACEMENT_NONE = 0;
    public const int PLACEMENT_FLOOR = 1;
    public const int PLACEMENT_L_WALL = 2;
    public const int PLACEMENT_R_WALL = 3;
    public const int PLACEMENT_CEILING = 4;
    public const int PLACEMENT_CENTER = 5;
    public const int PLACEMENT_BLOCK_LEFT = 6;
    public const int PLACEMENT_BLOCK_RIGHT = 7;
    public const int PLACEMENT_BLOCK_TOP = 8;
    public const int PLACEMENT_BLOCK_BOTTOM = 9;

    private PlacementGrid p_grid;
    private SpriteRenderer m_sprite;
    private BoxCollider2D m_collider;
    private BaseWeapon m_weapon;
    private GameObject m_quad;
    private BuildingGUI m_buildingGUI;
    private bool drawQuad;
    private int m_weaponType;
    private int m_placementMode;
    private int m_placement;
    protected RuneIcon m_rune;
    protected GameObject m_radiusRenderer;
    protected GameObject m_selection;

    private bool m_isButtonAPressed;
    private bool m_isButtonAPressedForSound;
    private GameObject m_goldBack;

    /// <summary>
    /// The colours double as placement state. alreadyPlaced has the same value as red, so a
    /// blinking element reads as not placeable. runeHighlight also counts as not placeable.
    /// </summary>
    private Color green = new Color(0f, 1f, 0f, 0.5f);
    private Color red = new Color(1f, 0f, 0f, 0.5f);
    private Color alreadyPlaced = new Color(1f, 0f, 0f, 0.5f);
    private Color runeHighlight = new Color(1f, 0.92f, 0.16f, 0.5f);

    /// <summary>
    /// New elements start in the moving state; Init switches them to idle.
    /// </summary>
    private int m_state = BUILDING_MOVING;
    /// <summary>
    /// Filled by SetPlacementCollider and restored by SetCollisionCollider; both stay zero until
    /// the first SetPlacementCollider call.
    /// </summary>
    private Vector2 m_realSize = default(Vector2);
    private Vector2 m_realOffset = default(Vector2);

    void Awake() {
        // Prefers the grid registered on Game.instance and falls back to a scene search by object
        // name.
        p_grid = Game.instance.placementGrid;
        if (p_grid == null) {
            p_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
        }
    }

    void Start() {
        // A child named "quad" is required; if it is missing, Find returns null and reading
        // .gameObject throws.
        m_quad = gameObject.transform.Find("quad").gameObject;
        m_weapon = gameObject.GetComponent<BaseWeapon>();
        m_sprite = m_quad.GetComponent<SpriteRenderer>();
        // Starts green, so a new element counts as placeable until SetCanBePlaced says otherwise.
        m_sprite.color = green;
        m_buildingGUI = Game.instance.buildingGUI;
        if (m_buildingGUI == null) {
            m_buildingGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI();
        }

        // The radius, selection and rune children are optional; their fields stay null when a
        // child is absent.
        Transform child = transform.Find("radius_renderer");
        if (child) {
            m_radiusRenderer = child.gameObject;
        }
        child = transform.Find("selection_renderer");
        if (child) {
            m_selection = child.gameObject;
        }
        child = transform.Find("rune_icon");
        if (child) {
            m_rune = child.GetComponent<RuneIcon>();
        }

        // Called after m_quad is set, because the gold backing copies the quad's local position
        // and scale.
        CreateGoldBack();
    }

    public void Init() {
        SetState(BUILDING_IDLE);
    }

    void Update() {
        UpdateButtonPressed();
    }

    /// <summary>
    /// Tracks press edges. m_isButtonAPressed clears only once controller button 0 is released, so
    /// one controller press triggers MouseDown's action once. The sound flag waits until both the
    /// controller button and the left mouse button are up, so NoPlaceWeapon plays once per press.
    /// </summary>
    private void UpdateButtonPressed() {
        if (m_isButtonAPressed && !Controller.GetButton(0)) {
            m_isButtonAPressed = false;
        }
        if (m_isButtonAPressedForSound && !Controller.GetButton(0) && !Input.GetKey("mouse 0")) {
            m_isButtonAPressedForSound = false;
        }
    }

    public void MouseDown(bool createNew, bool deleteByClick = false, bool forcePlaceNowOnMobile = false) {
        if (m_state == BUILDING_IDLE) {
            // A held left mouse button always passes; the controller passes only on a new press.
            if (Input.GetKey("mouse 0") || !m_isButtonAPressed && Controller.GetButton(0)) {
                ControllerMouse.instance.IconShow(false);
                m_isButtonAPressed = true;
                // The -1 and true are passed through to the grid; this class hands selection over
                // and leaves it to PlacementGrid.
                p_grid.SelectObject(gameObject, -1, true);
                p_grid.UpdateBaseRotation();
                UISounds.PlayPickWeapon();
                // The prompt offset grows with width: sizeX 40 gives x = 40 * 0.05 - 0.2 = 1.8.
                ControllerIcons.instance.ShowIcon(0, "top", gameObject, new Vector2(sizeX * 0.05f - 0.2f, -0.2f));
            }
        } else if (m_state == BUILDING_MOVING && m_sprite) {
            // Placement is allowed only when the quad is exactly green; red, the already-placed
            // tint and the rune highlight all fall through to the no-place sound.
            if (m_sprite.color == green) {
                if (Input.GetKey("mouse 0") || (!m_isButtonAPressed && Controller.GetButton(0) || forcePlaceNowOnMobile)) {
                    if (!createNew) {
                        ControllerMouse.instance.IconShow(true);
                    }
                    Vector3 cursorPos = gameObject.transform.position;
                    // Integer division runs before scaling. For 40x20, the local point is (20 *
                    // 0.05, -10 * 0.05) = (1.0, -0.5), and TransformPoint turns it into the world
                    // position for the virtual cursor. An odd sizeX such as 41 also gives 20.
                    cursorPos.x = sizeX / 2 * 0.05f;
                    cursorPos.y = -sizeY / 2 * 0.05f;
                    cursorPos = gameObject.transform.TransformPoint(cursorPos);
                    ControllerMouse.instance.SetPosition(cursorPos);
                    m_isButtonAPressed = true;
                    ControllerIcons.instance.HideAllIcons();
                    // The grid's current object is reset before Place, so the grid no longer
                    // treats this element as the one being moved.
                    p_grid.ResetCurrObject();
                    m_weapon.Place();
                    // Forced mobile placement places only this piece: no linked part, no new copy
                    // and no counter update.
                    if (!forcePlaceNowOnMobile) {
                        CreateSecondPartOfWeapon(createNew);
                    }
                    UISounds.PlayPlaceWeapon();
                }
            } else if (!m_isButtonAPressedForSound) {
                m_isButtonAPressedForSound = true;
                UISounds.NoPlaceWeapon();
            }
            // This runs in the moving state after the placement attempt, whether or not placement
            // happened.
            if (deleteByClick) {
                p_grid.DeleteCurrObject();
            }
        }
    }

    /// <summary>
    /// Some weapons spawn a linked second piece; the cost is added back with IncDollars, so the
    /// pair is charged once.
    /// </summary>
    private void CreateSecondPartOfWeapon(bool createNew) {
        // Teleport, tesla and mini-laser refund their cost only when their manager reports that a
        // partner piece is needed, and then they spawn that partner.
        if (m_weaponType == PlacementGrid.TELEPORT) {
            TeleportManager teleportManager = GameObject.Find("Managers").GetComponent<TeleportManager>();
            if (teleportManager.IsTeleportAvailable()) {
                PlayerMoney.IncDollars(p_grid.GetCost(GetWeaponType()));
                p_grid.CreateTeleport();
                GameObject.Find("Canvas").GetComponent<GUIManager>().HideWeaponPrice();
                m_buildingGUI.DisableTeleportButton();
            }
        } else if (m_weaponType == PlacementGrid.TESLA) {
            if (LightningManager.needLightning()) {
                PlayerMoney.IncDollars(p_grid.GetCost(GetWeaponType()));
                p_grid.CreateLightning();
                GameObject.Find("Canvas").GetComponent<GUIManager>().HideWeaponPrice();
            }
        } else if (m_weaponType == PlacementGrid.MINI_LASER) {
            if (MiniLaserManager.needLaser()) {
                PlayerMoney.IncDollars(p_grid.GetCost(GetWeaponType()));
                p_grid.CreateMinilaser();
                GameObject.Find("Canvas").GetComponent<GUIManager>().HideWeaponPrice();
            }
        } else if (m_weaponType == 11) {
            m_buildingGUI.DisableBlockButton();
            GameObject.Find("Canvas").GetComponent<GUIManager>().HideWeaponPrice();
        } else if (m_weaponType == PlacementGrid.DISCO) {
            m_buildingGUI.DisableDiscoButton();
            GameObject.Find("Canvas").GetComponent<GUIManager>().HideWeaponPrice();
        } else if (m_weaponType == PlacementGrid.BARREL) {
            // Only directions 0 to 3 spawn a follow-up barrel; any other value spawns nothing.
            switch (GetComponent<BarrelHolder>().m_direction) {
            case 0:
                p_grid.CreateBarrel();
                break;
            case 1:
                p_grid.CreateBarrelU();
                break;
            case 2:
                p_grid.CreateBarrelL();
                break;
            case 3:
                p_grid.CreateBarrelD();
                break;
            }
        } else if (m_weaponType == PlacementGrid.SAW) {
            float sawSpeed = GetComponent<BaseWeapon>().m_rotationSpeed;
            // The sign of the rotation speed picks the variant; a speed of exactly zero takes the
            // else branch, as it does for the axe below.
            if (sawSpeed > 0f) {
                p_grid.CreateSaw();
            } else {
                p_grid.CreateSawR();
            }
        } else if (m_weaponType == PlacementGrid.AXE) {
            float axeSpeed = GetComponent<BaseWeapon>().m_rotationSpeed;
            if (axeSpeed > 0f) {
                p_grid.CreateAxe();
            } else {
                p_grid.CreateAxeReverse();
            }
        } else if (createNew) {
            p_grid.CreateObjectInMousePos(m_weaponType);
        }

        // When no new copy is made, the counter for this weapon type is updated with false.
        if (!createNew) {
            m_buildingGUI.ShowCounter(m_weaponType, false);
        }
    }

    public void SetupQuad() {
        // Multiplies by 0.05 overall: sizeX 40 gives a local scale of 2.
        float scaleX = sizeX / 100f * 5f;
        float scaleY = sizeY / 100f * 5f;
        m_quad.transform.localScale = new Vector3(scaleX, scaleY, 1f);
    }

    private void CreateGoldBack() {
        // All three checks must pass: no full version, the weapon is on the lock list, and there
        // is no child named "goldBack" yet. Naming the new child "goldBack" is what stops a second
        // copy being made.
        if (!IAPManager.HasFullVersion() && LockWeaponForMobile.IsWeaponInLockList(gameObject) && transform.Find("goldBack") == null) {
            m_goldBack = Instantiate<GameObject>(p_grid.GetGoldenBackPref());
            m_goldBack.transform.SetParent(transform);
            m_goldBack.name = "goldBack";
            m_goldBack.transform.localPosition = m_quad.transform.localPosition;
            m_goldBack.transform.localScale = m_quad.transform.localScale;
            m_goldBack.transform.localEulerAngles = Vector3.zero;
        }
    }

    public void ShowGoldBack(bool _val, bool _ignoreVersion = false) {
        // _ignoreVersion only skips the check here. CreateGoldBack still checks the full version
        // itself, so with the full version only an existing backing is toggled.
        if (_ignoreVersion || !IAPManager.HasFullVersion()) {
            if (LockWeaponForMobile.IsWeaponInLockList(gameObject)) {
                if (m_goldBack == null) {
                    CreateGoldBack();
                }
                if (m_goldBack != null) {
                    m_goldBack.SetActive(_val);
                }
            }
        }
    }

    /// <summary>
    /// Saves the real size and offset, then squares the collider to its shorter side, so 4x2
    /// becomes 2x2; the offset is left as it is. m_collider must already be set by SetState. Call
    /// SetCollisionCollider before calling this again, or the saved size becomes the squared one.
    /// </summary>
    public void SetPlacementCollider() {
        m_realSize = m_collider.size;
        m_realOffset = m_collider.offset;
        Vector2 size = m_collider.size;
        if (m_collider.size.x > m_collider.size.y) {
            size.x = size.y;
        } else {
            size.y = size.x;
        }
        m_collider.size = size;
    }

    /// <summary>
    /// Restores the values saved by SetPlacementCollider; called first, it sets the size and offset
    /// to zero.
    /// </summary>
    public void SetCollisionCollider() {
        m_collider.size = m_realSize;
        m_collider.offset = m_realOffset;
    }

    public void SetState(int newState) {
        m_state = newState;
        // The collider is fetched here on first use, which is why SetState must run before the
        // collider methods.
        if (!m_collider) {
            m_collider = gameObject.GetComponent<BoxCollider2D>();
        }
        // Idle hides the placement visuals and shows the gold backing; moving does the reverse.
        // Any other value only changes m_state.
        if (newState == BUILDING_IDLE) {
            SetDrawQuad(false);
            SetDrawRadius(false);
            ShowGoldBack(true, false);
        }
        if (newState == BUILDING_MOVING) {
            SetDrawQuad(true);
            SetDrawRadius(true);
            ShowGoldBack(false, false);
        }
    }

    public void SetDrawRadius(bool flag) {
        // The radius child is looked up lazily because this can run before Start.
        if (!m_radiusRenderer) {
            Transform radiusChild = transform.Find("radius_renderer");
            if (radiusChild) {
                m_radiusRenderer = radiusChild.gameObject;
            }
        }
        if (m_radiusRenderer) {
            m_radiusRenderer.SetActive(flag);
        }
    }

    public void SetDrawQuad(bool flag) {
        // The quad is looked up lazily because SetState can be reached through Init before Start
        // runs; drawQuad is recorded even when nothing changes.
        if (m_quad == null) {
            m_quad = gameObject.transform.Find("quad").gameObject;
        }
        drawQuad = flag;
        if (m_quad && m_quad.active != flag) {
            m_quad.active = flag;
        }
    }

    public void SetCanBePlaced(bool canBePlacedhere) {
        // This does nothing before Start assigns m_sprite.
        if (m_sprite) {
            if (canBePlacedhere) {
                m_sprite.color = green;
            } else {
                m_sprite.color = red;
            }
        }
    }

    public void AlreadyPlacedBlink() {
        SetDrawQuad(true);
        // Sets a colour equal to red, so IsCanBePlaced returns false until SetCanBePlaced runs
        // again.
        m_sprite.color = alreadyPlaced;
    }

    public void SetWeaponType(int type) {
        m_weaponType = type;
    }

    public int GetWeaponType() {
        return m_weaponType;
    }

    public void SetMyPlacementMode(int val) {
        m_placementMode = val;
    }

    public int GetMyPlacementMode() {
        return m_placementMode;
    }

    public void SetMyPlacement(int val) {
        m_placement = val;
    }

    public int GetMyPlacement() {
        return m_placement;
    }

    public int GetState() {
        return m_state;
    }

    public bool GetDrawQuad() {
        return drawQuad;
    }

    /// <summary>
    /// Copies only the state fields; sprite, collider and child references stay this element's own.
    /// </summary>
    public void CopyData(GridElement elem) {
        drawQuad = elem.GetDrawQuad();
        m_weaponType = elem.GetWeaponType();
        m_state = elem.GetState();
        m_placementMode = elem.GetMyPlacementMode();
        m_placement = elem.GetMyPlacement();
    }

    public void ShowSelection() {
        // Activates only when the selection child exists and is inactive, so repeated calls
        // neither log nor toggle again.
        if (m_selection && !m_selection.activeSelf) {
            print("show selection");
            m_selection.SetActive(true);
        }
    }

    public void HideSelection() {
        if (m_selection && m_selection.activeSelf) {
            print("hide selection");
            m_selection.SetActive(false);
        }
    }

    public void SetNextWeaponColor() {
        // Requires the selection_renderer child found in Start; without it, m_selection is null
        // and this throws.
        m_selection.GetComponent<SelectionRenderer>().NextWeaponColor();
    }

    public void ResetColor() {
        m_selection.GetComponent<SelectionRenderer>().ResetColor();
    }

    public void HighlightForRune() {
        SetDrawQuad(true);
        m_sprite.color = runeHighlight;
    }

    public bool IsHighlightedForRune() {
        // Like IsCanBePlaced, this compares the current tint directly against the stored colour.
        return m_sprite.color == runeHighlight;
    }

    public bool IsCanBePlaced() {
        // Returns false before Start, while there is no sprite yet.
        if (m_sprite == null) {
            return false;
        }
        if (m_sprite.color == green) {
            return true;
        }
        if (m_sprite.color == red) {
            return false;
        }
        return false;
    }
}
