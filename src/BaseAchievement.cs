using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the story achievements. ACHIEVEMENTS_ORDER lists the 120 story achievements in the order
/// they open; NEXT_ID is the first one not completed yet.
/// </summary>
public class BaseAchievement : MonoBehaviour {
	public const int STORY_ACHIEVEMENTS = 120;

	public static readonly List<int> ACHIEVEMENTS_ORDER = CreateOrder();

	public static int NEXT_ID = 0;

	static List<int> CreateOrder(){
		List<int> order = new List<int>();
		for(int i = 0; i < STORY_ACHIEVEMENTS; i ++){
			order.Add(i);
		}
		return order;
	}

	public static void InitNEXT_ID(){
		NEXT_ID = GameSave.GetNextAchievementId(0);
	}

	public static void ResetNextID(){
		NEXT_ID = 0;
	}
}
