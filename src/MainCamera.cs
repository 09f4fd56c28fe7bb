/*
 * Drives the main orthographic camera in LateUpdate. It eases the orthographic size toward a size
 * worked out from the canvas aspect and the menu/game scaler, moves toward the ragdoll while zoom
 * is requested, and follows the rocket part in DESTROYER mode. It also adds a short random shake
 * with gamepad vibration. UpdateScreenSize recomputes the static canvas-to-camera values other
 * code reads. Other code reaches the camera through the static instance set in Start, and calls
 * Shake, SetInZoom, GoToMenu/GoToGame and the culling-mask switches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainCamera : MonoBehaviour {
	/// <summary>
	/// Half the gap, in canvas units, between the camera view height (orthographic size times 200)
	/// and the canvas height, written by UpdateScreenSize.
	/// </summary>
	public static float     HALF_DELTA_Y    = 0.0f;
	public static float 	HALF_DELTA_X	= 0.0f;
	public static float		GAME_SCALE_Y	= 1.0f;
    /// <summary>
    /// Screen pixels per canvas unit across the view, for example a Screen.width of 1920 over a
    /// sizeX of 1920 gives 1.
    /// </summary>
    public static float     GAME_SCALE_X	= 1.0f;

    /// <summary>
    /// Copied from the canvas sizeDelta on every UpdateScreenSize; these defaults hold only until a
    /// Canvas has been found.
    /// </summary>
    public static float     REAL_WIDTH      = 1920.0f;
    public static float     REAL_HEIGHT     = 1280.0f;

    /// <summary>
    /// Extra multiplier on the target orthographic size; NormalMode resets it to 1.
    /// </summary>
    [SerializeField]
    private float           m_cameraScaler = 1;

    private Canvas          m_canvas;
    private Camera          m_camera;
    private GameBackground  m_back;

    private const float     MAX_ZOOM        = 2.5f;
    private const float     ZOOM_SPEED      = 0.1f;
    /// <summary>
    /// Base orthographic half-height before the scalers are applied, recomputed from the canvas and
    /// camera aspects.
    /// </summary>
    private float           m_baseCamSize   = 5.4f;
    /// <summary>
    /// False from the start of a zoom until UpdateScreenSize has eased the size back to its target;
    /// while it is false the position eases back toward m_preZoomPos.
    /// </summary>
    private bool            m_zoomEnded     = true;
    /// <summary>
    /// Rest position, captured when a zoom starts and returned to after it.
    /// </summary>
    Vector3 m_preZoomPos; 
    Vector3 m_preShakePos;
    Vector3 m_shakeOffset;

    bool                    m_inShake;
    bool                    m_inZoom;
    bool                    m_wasInZoom;
    bool                    m_zoomed;
    float                   m_shakeForce;
    float                   m_shakeTime ;
    private const float     MAX_SHAKE_TIME = 0.1f;
    private const float     MIN_GAMEPAD_VIBRATION_POWER = 0.2f;
    private const float     MAX_GAMEPAD_VIBRATION_POWER = 0.8f;

    /// <summary>
    /// Scaler 1.3 widens the view in the menu. m_currentMenuScaler is moved between 1.0 and 1.3 by
    /// the two scaling coroutines, and being static it keeps its value across instances.
    /// </summary>
    static float            m_mainMenuScaler        = 1.3f;
    static float            m_currentMenuScaler     = m_mainMenuScaler;
	/// <summary>
	/// Vertical rest offset, applied once in Start and used as the resting y in DESTROYER mode and
	/// NormalMode.
	/// </summary>
	static float            m_mobileOffsetY         = -0.4f;

    [SerializeField]
    bool                    m_isNeedScaling;
    float                   m_newCamSize;
	bool                    m_camScalingReturnBack;
    bool                    m_isCoroutineCreated;

    static MainCamera m_instance = null;

    private List<RagdollPart> m_ragdollPartList;
    private Ragdoll m_ragdoll;

    /// <summary>
    /// Grows by each Shake call and decays by deltaTime in DoShake; it is the interpolation factor
    /// for vibration strength.
    /// </summary>
    private static float _gamePadVibrationPower = 0.2f;
    private static float _lastShakePower = 0.0f;

	void Start()
	{
		m_camera = GetComponent<Camera>();
		// The offset is applied before the pre-zoom and pre-shake positions are captured, so both
		// rest positions include it.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + m_mobileOffsetY, transform.localPosition.z);
		UpdateScreenSize();
		GameObject.DontDestroyOnLoad(this);
        m_preZoomPos = transform.localPosition; 
        m_preShakePos = transform.localPosition;
        m_instance = this;
    }
	/// <summary>
	/// Each call closes 10% of the gap between the current size and the target, and snaps to the
	/// target once the step is below 0.001. Example: canvas 1920x1080 (ratio 1.778) with camera
	/// aspect 1.5 gives a base of 5.4*1.778/1.5 = 6.4; from size 5.4 the first step is +0.1 to 5.5.
	/// </summary>
	void UpdateScreenSize()
	{
		// The Canvas is looked up lazily; until one exists the method changes nothing.
		if(m_canvas == null && GameObject.Find("Canvas"))
		{
			m_canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
		}
		if(m_canvas == null)
		{
			return;
		}

        RectTransform canvasRect = m_canvas.transform as RectTransform;
        // Scaling by canvas ratio over camera aspect keeps the full canvas width in view on
        // narrower screens.
        m_baseCamSize = 5.4f * (canvasRect.sizeDelta.x / canvasRect.sizeDelta.y) / m_camera.aspect;

        float target = m_baseCamSize * m_currentMenuScaler * m_cameraScaler;
        // Above aspect 1.8 the base stays at 5.4, so height fits instead of width.
        if (m_camera.aspect > 1.8f)
        {
            m_baseCamSize = 5.4f;
            target = m_baseCamSize * m_currentMenuScaler * m_cameraScaler;
        }

        float inter = (target - m_camera.orthographicSize) * ZOOM_SPEED;
        m_camera.orthographicSize += inter;
        if (Mathf.Abs(inter) < 0.001f)
        {
            m_zoomEnded = true;
            m_camera.orthographicSize = target;
        }

        // Assumes 100 canvas units per world unit: size 5.4 gives 1080 high, and sizeX is that
        // times the aspect.
        float sizeY = m_camera.orthographicSize * 100 * 2;
		float sizeX = sizeY * m_camera.aspect;
		GAME_SCALE_X = Screen.width / sizeX;
		// For example a view 1280 high over a 1080 canvas gives HALF_DELTA_Y = 100.
		HALF_DELTA_Y = (sizeY - canvasRect.sizeDelta.y) / 2;
		HALF_DELTA_X = (sizeX - canvasRect.sizeDelta.x) / 2;
        REAL_WIDTH = canvasRect.sizeDelta.x;
        REAL_HEIGHT = canvasRect.sizeDelta.y;
    }

    Vector3 m_newCamPos = new Vector3(0, 0, -10);
    Vector3 m_distToTarget = new Vector3();
    float lerpT = 1f;
    private float m_minLerp = 0.7f;
    private float m_timeToFixCam = 0.3f;
    private float m_currentTimeToFixCam = 0.3f;
    private float lerpSpeed = 0.01f;

    bool m_startReturnCamera = false;

    void LateUpdate()
    {
        // Zoom start is detected as a rising edge of m_inZoom since last frame, and only once the
        // previous zoom-out has finished; the position at that moment becomes the return point.
        bool wasInZoom = m_wasInZoom;
        m_wasInZoom = m_inZoom;

        if (!wasInZoom && m_inZoom && m_zoomEnded)
        {
            m_preZoomPos = this.transform.position;
            m_zoomEnded = false;
        }

        // While zooming, the camera moves 10% of the way toward the ragdoll each frame and shrinks
        // by 0.1 per frame, down to the 2.5 floor.
        if (m_inZoom)
		{
			Game game = Game.instance;
			if(game)
			{
				Ragdoll ragdoll = game.GetRagdoll();
				if(ragdoll)
				{
					Vector3 head = ragdoll.GetPos();

					Vector3 dir = head - this.transform.position;

					dir *= ZOOM_SPEED;
					dir.z = 0;

                    m_newCamPos = transform.position + dir;
					
					m_camera.orthographicSize -= ZOOM_SPEED;
					if (m_camera.orthographicSize < MAX_ZOOM)
					{
						m_camera.orthographicSize = MAX_ZOOM;
						m_zoomed = true;
					}
				}
			}
		}
        else
		{
			// Out of zoom, the camera eases back 10% per frame while the zoom-out runs, and
			// otherwise sits exactly at the rest point, keeping its current z.
			m_zoomed = false;

            if (!m_zoomEnded)
            {
                Vector3 head = m_preZoomPos;

                Vector3 dir = head - this.transform.position;

                dir *= ZOOM_SPEED;
                dir.z = 0;

                m_newCamPos = transform.position + dir;
            }
            else
            {
                m_newCamPos = new Vector3(m_preZoomPos.x, m_preZoomPos.y, transform.position.z);
            }

            // This call is also what sets m_zoomEnded again once the size has converged.
            UpdateScreenSize();
		}
        this.transform.position += m_shakeOffset;

        // In DESTROYER mode the follow logic replaces m_newCamPos, and the GUI is then moved to
        // match the camera.
        if (GameMode.GetGameMode() == (int)GameModeEnum.DESTROYER)
        {
            UpdateCamPosDestroyerMode();

            m_camera.transform.position = m_newCamPos;

            if ((GUIManager.instance != null))
                GUIManager.instance.SetGUIPosOnCamera();
        }
        else
            m_camera.transform.position = m_newCamPos;

        DoShake();
	}

    /// <summary>
    /// _lastShakePower decays every frame. While shaking, x and y get a random offset in 0 to
    /// m_shakeForce, and vibration is interpolated from 0.2 to 0.8 by the power, which Mathf.Lerp
    /// clamps to 0..1. For example a power of 0.5 gives 0.5.
    /// </summary>
    void DoShake()
    {
        if (_lastShakePower > 0.0f)
            _lastShakePower -= Time.deltaTime;

        if (m_inShake)
		{
			m_shakeTime -= Time.deltaTime;
			if (m_shakeTime < 0)
			{
				m_inShake = false;
				m_shakeOffset = new Vector3(0, 0, 0);

				// In DESTROYER mode localPosition is left alone because UpdateCamPosDestroyerMode
				// owns the position.
				if (GameMode.GetGameMode() != (int) GameModeEnum.DESTROYER)
				{
                    this.transform.localPosition = m_preShakePos;
                }
                MyInputManager.instance.SetVibrationGamePad(0.0f, 0.0f);

                _lastShakePower = 0.0f;
            }
			else 
			{
                m_shakeOffset.x = Random.Range(0.0f, m_shakeForce);
                m_shakeOffset.y = Random.Range(0.0f, m_shakeForce);

                float vibratePower = Mathf.Lerp(MIN_GAMEPAD_VIBRATION_POWER, MAX_GAMEPAD_VIBRATION_POWER, _lastShakePower);
                MyInputManager.instance.SetVibrationGamePad(vibratePower, vibratePower);

                if (GameMode.GetGameMode() != (int)GameModeEnum.DESTROYER)
                {
                    this.transform.localPosition = new Vector3(m_shakeOffset.x, m_shakeOffset.y, this.transform.localPosition.z) + m_preShakePos;
                }
			}
		}
    }

    public static float mobileOffsetY
    {
        get
        {
            return m_mobileOffsetY;
        }
    }

    float m_offset = 2.0f;
    Vector3 m_prevCaPos = new Vector3();
    GameObject m_cameraTarget = null;
    /// <summary>
    /// Caches the ragdoll's ROCKET part as the target once. The camera follows it while it is high
    /// or far off, otherwise it blends back toward the origin, and y is clamped at or below 0
    /// depending on zoom state.
    /// </summary>
    void UpdateCamPosDestroyerMode()
    {
        if ((m_cameraTarget == null) && (Game.instance != null))
        {
            if (Game.instance.GetRagdoll() != null)
                m_cameraTarget = Game.instance.GetRagdoll().GetPartByType((int)RupType.ROCKET).gameObject;
        }

        if (m_cameraTarget != null)
        {
            m_distToTarget = m_cameraTarget.transform.position;

            // && binds tighter than ||, so this is y > 3 or (y > -4.8 and more than sqrt(87) ≈
            // 9.33 units from the world origin); m_distToTarget holds the target's world position.
            if (m_cameraTarget.transform.position.y > 3.0f || m_cameraTarget.transform.position.y > -4.8f && (m_distToTarget.sqrMagnitude > 87.0f))
            {
                m_startReturnCamera = true;

                // lerpT drops 0.01 per frame to a 0.7 floor; at the floor each frame moves 30% of
                // the way from the camera to the target.
                if (lerpT > m_minLerp)
                    lerpT -= lerpSpeed;
                else
                    lerpT = m_minLerp;

                Vector3 camPos = m_camera.transform.position;
                camPos.z = 0;

                m_newCamPos = Vector3.Lerp(m_cameraTarget.transform.position, camPos, lerpT);

                // If the follow point would go below 0: while zooming, y eases 10% toward the
                // target; during zoom-out, y eases toward 0; at rest it holds mobileOffsetY.
                if (m_newCamPos.y < 0)
                {
                    if (m_inZoom)
                    {
                        Vector3 heroPos = m_cameraTarget.transform.position;

                        Vector3 dir = heroPos - this.transform.position;

                        dir *= ZOOM_SPEED;
                        dir.z = 0;

                        m_newCamPos.y = (transform.position + dir).y;
                    }
                    else if (!m_zoomEnded)
                    {
                        Vector3 dir = new Vector3(m_cameraTarget.transform.position.x, 0, 0) - this.transform.position;

                        dir *= ZOOM_SPEED;
                        dir.z = 0;

                        m_newCamPos.y = (transform.position + dir).y;
                    }
                    else
                    {
                        m_newCamPos.y = mobileOffsetY;
                    }
                }

                // z stays at -10 so the camera remains in front of the scene.
                m_newCamPos.z = -10;
            }
            else
            {
                // The first frame of the return phase restarts the blend at 0.
                if (m_startReturnCamera)
                {
                    lerpT = 0;
                    m_startReturnCamera = false;
                }

                // lerpT climbs 0.015 per frame, about 20 frames to reach 0.3, then jumps to 1,
                // which puts the camera on the origin.
                if (lerpT < 0.3f)
                    lerpT += 0.015f;
                else
                    lerpT = 1.0f;

                m_newCamPos = Vector3.Lerp(m_camera.transform.position, new Vector3(0, 0, 0), lerpT);
                if (m_newCamPos.y <= 0.0f)
                {
                    if (m_inZoom)
                    {
                        Vector3 heroPos = m_cameraTarget.transform.position;

                        Vector3 dir = heroPos - this.transform.position;

                        dir *= ZOOM_SPEED;
                        dir.z = 0;

                        m_newCamPos = transform.position + dir;
                    }
                    else if (!m_zoomEnded)
                    {
                        Vector3 dir = new Vector3(0, 0, 0) - this.transform.position;

                        dir *= ZOOM_SPEED;
                        dir.z = 0;

                        m_newCamPos = transform.position + dir;
                    }
                    else
                    {
                        m_newCamPos.y = mobileOffsetY;
                    }
                }
                m_newCamPos.z = -10;
            }
        }
    }

    /// <summary>
    /// Each call restarts the 0.1 s shake with force 0.028, or 0.05 for lasers. Power gains 0.1
    /// while below 1, and lasers add a further 0.2. A single non-laser call from zero lands on
    /// exactly 0.1, fails the &gt; 0.1 test, and leaves vibration to DoShake on the next frame.
    /// </summary>
    public void Shake(int weaponType)
    {
        m_shakeTime = MAX_SHAKE_TIME;
        m_inShake = true;
        m_shakeForce = 0.028f;

        if (_lastShakePower < 1.0f)
            _lastShakePower += 0.1f;

        if (weaponType == (int)ItemType.LASER)
        {
            m_shakeForce = 0.05f;
            _lastShakePower += MIN_GAMEPAD_VIBRATION_POWER;
        }

        if (_lastShakePower > 0.1f)
        {
            float vibratePower = Mathf.Lerp(MIN_GAMEPAD_VIBRATION_POWER, MAX_GAMEPAD_VIBRATION_POWER, _lastShakePower);
            MyInputManager.instance.SetVibrationGamePad(vibratePower, vibratePower);
        }
    }

    public void SetInZoom(bool flag)
	{
		m_inZoom = flag;
	}

	/// <summary>
	/// Limits rendering to UI, ragdoll, background, fatality and decal layers and shows the black
	/// background, but only when the GameBackground component is present.
	/// </summary>
	public void FatalityMode()
	{
		m_back = GameObject.Find("GameBackground").GetComponent<GameBackground>();
		if (m_back)
		{
			int mask = LayerMask.GetMask("UI", "ragdoll", "ragdoll_arms", "ragdoll_legs", "background", "fatality", "decals");
			m_camera.cullingMask = mask;
			m_back.ShowBlack();
		}
    }

    /// <summary>
    /// Restores the full culling mask and clears all scaling state. It puts the camera at the
    /// origin with the rest point at (0, mobileOffsetY, -10), so the next LateUpdate settles there.
    /// </summary>
    public void NormalMode ()
	{
		m_back = GameObject.Find("GameBackground").GetComponent<GameBackground>();

		if (m_back)
		{
			int mask = LayerMask.GetMask("Default", "TransparentFX", "Ignore Raycast", "Water", "UI", "walls", "ragdoll", "weapon", "ragdoll_arms", "ragdoll_legs", "bullet", "weaponIgnoreWalls", "background", "fatality", "placement_grid", "ignore_collision", "decals", "ignoreRagdoll", "bullet_ignore_ragdoll");
			m_camera.cullingMask = mask;
			m_back.ShowNormal();
		}

        m_camScalingReturnBack = false;
        m_cameraScaler = 1.0f;
        m_isNeedScaling = false;
        m_isCoroutineCreated = false;

        // Halts any menu/game scaling coroutine mid-way, leaving m_currentMenuScaler wherever it
        // had reached.
        StopAllCoroutines();

        m_camera.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
        m_newCamSize = 0.0f;
        m_newCamPos.Set(0f, mobileOffsetY, -10f);
        lerpT = 1.0f;

        m_preZoomPos.Set(0f, mobileOffsetY, -10f);
	}

	/// <summary>
	/// Grows the menu scaler toward 1.3; the fatality mask is kept when the game is in fatality
	/// mode.
	/// </summary>
	public void GoToMenu()
	{
		StopAllCoroutines();
		StartCoroutine(CameraScaleToMenu());
		if (Game.state != Game.FATALITY_MODE)
		{
			int mask = LayerMask.GetMask("Default", "TransparentFX", "Ignore Raycast", "Water", "UI", "walls", "ragdoll", "weapon", "ragdoll_arms", "ragdoll_legs", "bullet", "weaponIgnoreWalls", "background", "fatality", "placement_grid", "ignore_collision", "decals", "ignoreRagdoll", "bullet_ignore_ragdoll");
			m_camera.cullingMask = mask;
		}
	}

	public void GoToDefaulMask()
	{
		int mask = LayerMask.GetMask ("Default", "TransparentFX", "Ignore Raycast", "Water", "UI", "walls", "ragdoll", "weapon", "ragdoll_arms", "ragdoll_legs", "bullet", "weaponIgnoreWalls", "background", "fatality", "placement_grid", "ignore_collision", "decals", "ignoreRagdoll", "bullet_ignore_ragdoll");
		m_camera.cullingMask = mask;
	}

    public void GoToGame()
	{
		StopAllCoroutines();
		StartCoroutine(CameraScaleToGame());
	}

	/// <summary>
	/// From 1.0 this takes 15 frames; clamping lets the exact equality test end the loop.
	/// </summary>
	IEnumerator CameraScaleToMenu()
	{
		while (m_currentMenuScaler != m_mainMenuScaler)
		{
			m_currentMenuScaler += 0.02f;
			if (m_currentMenuScaler > m_mainMenuScaler)
			{
				m_currentMenuScaler = m_mainMenuScaler;
			}
			yield return null;
		}
	}

	IEnumerator CameraScaleToGame()
	{
		while (m_currentMenuScaler != 1.0f)
		{
			m_currentMenuScaler -= 0.02f;
			if (m_currentMenuScaler < 1.0f)
			{
				m_currentMenuScaler = 1.0f;
			}
			yield return null;
		}
	}

	/// <summary>
	/// View width in canvas units, under the same 100-per-unit assumption as UpdateScreenSize.
	/// </summary>
	public float GetSizeX()
	{
		float sizeY = m_camera.orthographicSize * 100 * 2;

		float sizeX = sizeY * m_camera.aspect;

		return sizeX;
	}

	public float GetSizeY()
	{
		float sizeY = m_camera.orthographicSize * 100 * 2;

		return sizeY;
	}

    public float GetSize()
    {
        return m_camera.orthographicSize;
    }

    /// <summary>
    /// The full game mask without the UI layer.
    /// </summary>
    public void SetCullingMaskDestroyerMode()
    {
        int mask = LayerMask.GetMask("Default", "TransparentFX", "Ignore Raycast", "Water", "walls", "ragdoll", "weapon", "ragdoll_arms", "ragdoll_legs", "bullet", "weaponIgnoreWalls", "background", "fatality", "placement_grid", "ignore_collision", "decals", "ignoreRagdoll", "bullet_ignore_ragdoll");
        m_camera.cullingMask = mask;
    }

    /// <summary>
    /// LateUpdate assigns m_newCamPos every frame, so this holds only until then unless m_newCamPos
    /// is also reset.
    /// </summary>
    public void ResetCameraPosition()
    {
        m_camera.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
    }

	/// <summary>
	/// Null until Start has run.
	/// </summary>
	public static MainCamera instance
	{
		get
		{
			return m_instance;
		}
	}
}
