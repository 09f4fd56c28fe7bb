using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// кнопки главного меню имеют прогресс. от 100% до ...
/// </summary>
public class MenuButtonProgress : MonoBehaviour
{
    GameObject m_bar;
    Text m_text;
	// Use this for initialization
	void Start ()
    {
        Init();
	}

    void Init()
    {
        m_bar = transform.Find("progress").gameObject;
        m_text = transform.Find("progress_txt").GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update ()
    {
	   
	}

    /// <summary>
    /// меняет прогресс наполнения шкалы и процентный счетчик
    /// </summary>
    public void SetProgress(int val, int max)
    {
        Init();
        // Label shows the raw count against its cap, e.g. "42/120", with no clamping.
        m_text.text = "" + val + "/" + max;
        // Float division so 42 of 120 gives a 0.35 bar width; values above max make the bar longer
        // than full.
        float subProgress = (float)val / max;
        m_bar.transform.localScale = new Vector3(subProgress, m_bar.transform.localScale.y, m_bar.transform.localScale.z);
    }

    /// <summary>
    /// меняет прогресс наполнения шкалы и процентный счетчик
    /// </summary>
    public void SetFProgress(float val, float max)
    {
        Init();
        float subProgress = val / max;

        // Truncates to one decimal for display, e.g. 37.68 shows as "37.6 m".
        m_text.text = "" + ((int)(val * 10.0f)) /10.0f  + " m";
        // Only this variant caps the bar at full width.
        if (subProgress > 1.0f)
            subProgress = 1.0f;
        m_bar.transform.localScale = new Vector3(subProgress, m_bar.transform.localScale.y, m_bar.transform.localScale.z);
    }

    public void SetBarColor(uint color)
    {
        Init();
        m_bar.GetComponent<Image>().color = UIntToColor(color);
    }

    
    Color UIntToColor(uint color)
    {
        // Reads the value as 0xRRGGBBAA, e.g. 0x00FF37FF gives opaque green with red 0.
        float r = (byte)(color >> 24);
        float g = (byte)(color >> 16);
        float b = (byte)(color >> 8);
        float a = (byte)(color >> 0);
        return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
    }


}
