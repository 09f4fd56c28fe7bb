using UnityEngine;

/// <summary>
/// A weapon on the grid. Its cost is paid when it is first placed (or at once when it is created
/// already charged); it acts only in play mode.
/// </summary>
public class BaseWeapon : MonoBehaviour {
	/// <summary>
	/// Raised by Game each physics frame.
	/// </summary>
	public static bool NEED_PRINT = false;

	public float m_rotationSpeed = 0f;
	public int m_cost = 10;
	/// <summary>
	/// The other part of a pair (Tesla, mini laser), or null while it stands alone.
	/// </summary>
	public BaseWeapon m_partner = null;

	bool m_needCharge = false;
	bool m_isPlaying = false;

	public void Place(){
		GetComponent<GridElement>().Init();
		if(m_needCharge){
			m_needCharge = false;
			PlayerMoney.DecDollars(m_cost);
		}
	}

	public virtual void PlayMode(){
		m_isPlaying = true;
	}

	public virtual void BuildingMode(){
		m_isPlaying = false;
	}

	public bool needCharge{
		get{
			return m_needCharge;
		}
		set{
			m_needCharge = value;
		}
	}

	public bool isPlaying{
		get{
			return m_isPlaying;
		}
	}
}
