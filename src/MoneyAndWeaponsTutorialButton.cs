/*
 * Advances the tutorial on click: only at saved progress 7 does it show achievements, set stage 8
 * and save.
 */
using UnityEngine;

public class MoneyAndWeaponsTutorialButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClickEv()
    {
        if (GameSave.GetTutorialProgress() == 7)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().GetBaseGUI().SetVisibleAchievements(4);
            GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(8);
            GameSave.SetTutorialProgress2(8);
            // Saving at once keeps stage 8 stored, so later clicks fail the check for 7 and do
            // nothing.
            GameSave.Save();
        }
    }
}
