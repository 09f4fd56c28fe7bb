/*
 * Produces a one-frame mask render with two child cameras, MaskCamera and DecalCamera, and
 * positions two quads, backForSpike and deculForMask. NeedGenerateMask raises a flag, and
 * LateUpdate calls GenerateMask, which enables both cameras and sets m_hideCam so the next Update
 * disables them again. SetOn switches the child objects through a short-delay coroutine. The
 * static needMask gates the whole process: at zero no mask is generated and turning on is skipped.
 */
using UnityEngine;
using System.Collections;

public class MaskManager : MonoBehaviour {
	/// <summary>
	/// Count shared by all instances; at zero or below GenerateMask returns immediately.
	/// </summary>
	static int m_maskObject = 0;
	public static int needMask { get { return m_maskObject; } set{ m_maskObject = value; } }


	GameObject m_maskBack;
	GameObject m_maskDecal;
	bool m_needGenerateMask = false;
	Camera m_cameraMask;
	Camera m_cameraDecal;
	/// <summary>
	/// Cameras enabled in LateUpdate render that frame and are switched off by the following
	/// Update.
	/// </summary>
	bool m_hideCam = false;

	bool m_isParameterSet = false;
	/// <summary>
	/// Starts at 0, so SetParameters runs on the first Update.
	/// </summary>
	float m_parameterSetOffset = 0.0f;

    bool m_isMaskGenerated = false;

	void Start () {
		m_cameraMask = transform.Find("MaskCamera").GetComponent<Camera>();
		m_cameraDecal = transform.Find("DecalCamera").GetComponent<Camera>();
		m_maskBack = transform.Find("backForSpike").gameObject;
		m_maskDecal = transform.Find("deculForMask").gameObject;
		// Turning off here also queues a generation through NeedGenerateMask.
		SetOn(false);
        m_skinManager = SkinManager.instance;
        // Desert mode swaps in the spike material from the desert mode object and shows the desert
        // centre mask.
        if (GameMode.GetGameMode() == (int)GameModeEnum.DESTROYER)
        {
            m_maskBack.GetComponent<MeshRenderer>().material = Game.instance.DesertMode().GetSpikeMaterial();
            transform.Find("centerMaskDesert").gameObject.SetActive(true);
        }
        else transform.Find("centerMaskDesert").gameObject.SetActive(false);
    }

    SkinEnum m_prevSkin = SkinEnum.F;
    SkinManager m_skinManager;
    Color m_decalMaskBackColor = new Color();
    void Update()
    {
        if (m_hideCam)
        {
            m_cameraMask.enabled = false;
            m_cameraDecal.enabled = false;

            m_cameraMask.gameObject.SetActive(false);
            m_cameraDecal.gameObject.SetActive(false);

            m_hideCam = false;
        }

        if (!m_isParameterSet)
        {
            m_parameterSetOffset -= Time.deltaTime;

            if (m_parameterSetOffset <= 0.0f)
            {
                m_isParameterSet = true;
                SetParameters();
            }
        }
    }

    void LateUpdate()
	{
		if (m_needGenerateMask)
		{
			m_needGenerateMask = false;
			GenerateMask();
		}
	}

	public void GenerateMask()
	{
		if (needMask <= 0)
		{
			return;
		}

        m_decalMaskBackColor = m_skinManager.skin.bloodColor;
        // The decal camera clears to the skin's blood colour at zero alpha.
        m_decalMaskBackColor.a = 0;
        m_cameraDecal.backgroundColor = m_decalMaskBackColor;

        m_cameraMask.gameObject.SetActive(true);
        m_cameraMask.enabled = true;

        m_cameraDecal.gameObject.SetActive(true);
        m_cameraDecal.enabled = true;

        m_hideCam = true;
    }

	public void Restart()
	{
		SetMaskDecalLayer(false);
	}

    public void NeedGenerateMask()
    {
        // If no mask has been made, the children are switched on first; that step does nothing
        // when needMask is 0.
        if (!m_isMaskGenerated)
            SetOn(true);

        m_needGenerateMask = true;
    }

    public void SetOn(bool _val)
	{
        // Turning off first calls NeedGenerateMask, which may start an "on" coroutine;
        // StopAllCoroutines cancels it before the "off" coroutine begins.
        if (!_val)
        {
            NeedGenerateMask();
            StopAllCoroutines();
        }

        if (needMask == 0 && _val)
            return;

        m_isMaskGenerated = _val;

        
        StartCoroutine(SetOnOffset(_val));
	}

    IEnumerator SetOnOffset(bool _val)
    {
        //for some weird unity bug, we cant calck size in range of next frames
        yield return new WaitForSeconds(0.001f);
        
        SetParameters();

        // Every child except the two centre masks is toggled, including both camera objects.
        int countChild = gameObject.transform.childCount;
        for (int a = 0; a < countChild; a++)
        {
            if (gameObject.transform.GetChild(a).name != "centerMask" && gameObject.transform.GetChild(a).name != "centerMaskDesert")
                gameObject.transform.GetChild(a).gameObject.SetActive(_val);
        }
    }

    /// <summary>
    /// Fixed world positions and a 19.2 by 8.6 size; the decal quad sorts one step above the spike
    /// quad (57 over 56) in the same sorting layer.
    /// </summary>
    private void SetParameters()
    {
        if (GameMode.GetGameMode() == (int)GameModeEnum.DESTROYER)
        {
            m_maskBack.transform.position = new Vector3(0.0f, -0.29f, 0.0f);
        }
        else
        {
            m_maskBack.transform.position = new Vector3(0.0f, -0.25f, 0.0f);
        }

        m_maskBack.GetComponent<MeshQuad>().SetHeight(8.6f);
        m_maskBack.GetComponent<MeshQuad>().SetWidth(19.2f);

        m_maskBack.GetComponent<MeshRenderer>().sortingLayerName = "Weapons1Back";
        m_maskBack.GetComponent<MeshRenderer>().sortingOrder = 56;

        m_maskDecal.transform.position = new Vector3(0.0f, -0.25f, 0.0f);
        m_maskDecal.GetComponent<MeshQuad>().SetHeight(8.6f);
        m_maskDecal.GetComponent<MeshQuad>().SetWidth(19.2f);

        m_maskDecal.GetComponent<MeshRenderer>().sortingLayerName = "Weapons1Back";
        m_maskDecal.GetComponent<MeshRenderer>().sortingOrder = 57;
    }

    public void SetMaskDecalLayer(bool _forFatality)
	{
	}
}
