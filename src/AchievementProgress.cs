using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The story's progress: completed achievements of the 120.
/// </summary>
public class AchievementProgress : MonoBehaviour {

	public void UpdateProgress(){
		transform.Find("Text").GetComponent<Text>().text = GameSave.GetCompletedAchievementNum() + "/" + BaseAchievement.STORY_ACHIEVEMENTS;
	}

	public void Hide(){
		gameObject.SetActive(false);
	}
}
