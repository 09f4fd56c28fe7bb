using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The achievements shown in the corner (as many slots as the tutorial has opened) and the mode's
/// label.
/// </summary>
public class BaseGUI : MonoBehaviour {
	int m_visibleAchievements = 0;

	public void SetVisibleAchievements(int count){
		m_visibleAchievements = count;
		Transform achievements = transform.Find("achievements");
		for(int i = 0; i < achievements.childCount; i ++){
			achievements.GetChild(i).gameObject.SetActive(i < count);
		}
	}

	public int visibleAchievements{
		get{
			return m_visibleAchievements;
		}
	}

	void ShowLabel(string key){
		Text label = transform.Find("mode_label").GetComponent<Text>();
		label.gameObject.SetActive(true);
		label.text = Localization.GetText(key, Language.NULL).ToUpper();
	}

	public void ShowSendboxLabel(){
		ShowLabel("sandbox");
	}

	public void ShowDesertLabel(){
		ShowLabel("desert");
	}
}
