using UnityEngine;

/// <summary>
/// The premium weapons of the mobile build. Locked while the player has no full version.
/// </summary>
public class LockWeaponForMobile {
	// Teleport, Tesla, laser, disco and mini laser.
	static readonly int[] LOCKED_TYPES = { 8, 13, 21, 23, 34 };

	static bool m_isLock = false;

	public static bool isLock{
		get{
			return m_isLock;
		}
	}

	public static void Lock(bool val){
		m_isLock = val;
	}

	public static bool IsWeaponInLockList(int type){
		return System.Array.IndexOf(LOCKED_TYPES, type) >= 0;
	}

	public static bool IsWeaponInLockList(GameObject weapon){
		GridElement element = weapon.GetComponent<GridElement>();
		return element != null && IsWeaponInLockList(element.GetWeaponType());
	}
}
