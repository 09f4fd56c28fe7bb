using UnityEngine;

/// <summary>
/// The achievement tested over a whole round: StartTest arms it when a round starts.
/// </summary>
public class Achievement128 : BaseAchievement {
	static bool m_inTest = false;

	public static void StartTest(){
		m_inTest = true;
	}

	public static bool inTest{
		get{
			return m_inTest;
		}
	}
}
