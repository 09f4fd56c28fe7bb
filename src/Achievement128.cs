using UnityEngine;

/// <summary>
/// The achievement tested over a whole round: StartTest arms it when a round starts.
/// </summary>
public class Achievement128 : BaseAchievement {
	static bool m_inTest = false;
	static int m_startRagdoll = 0;

	public static void StartTest(){
		m_inTest = true;
		m_startRagdoll = Game.instance != null ? Game.instance.GetRagdollNumber() : 0;
	}

	public static bool inTest{
		get{
			return m_inTest;
		}
	}
}
