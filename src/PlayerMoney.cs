using UnityEngine;

/// <summary>
/// The player's dollars (spent on weapons) and euros (earned in story). A new game starts with 75
/// dollars and no euros.
/// </summary>
public class PlayerMoney {
	public const int START_DOLLARS = 75;

	static int m_dollars = START_DOLLARS;
	static int m_euros = 0;

	public static int GetDollars(){
		return m_dollars;
	}

	public static int GetEuros(){
		return m_euros;
	}

	public static void IncDollars(int val){
		m_dollars += val;
	}

	public static void DecDollars(int val){
		m_dollars -= val;
	}

	public static void ZeroEuros(){
		m_euros = 0;
	}

	public static void ResetMoney(){
		m_dollars = START_DOLLARS;
		m_euros = 0;
	}

	public static void LoadMoney(int dollars, int euros){
		m_dollars = dollars;
		m_euros = euros;
	}
}
