using UnityEngine;

/// <summary>
/// The achievement tested over a whole round; StartTest is called when a round starts.
/// </summary>
public class Achievement128 : BaseAchievement {
	public static void StartTest(){
	}
}
