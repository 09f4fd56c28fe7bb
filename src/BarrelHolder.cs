using UnityEngine;

/// <summary>
/// An explosive barrel holder; m_direction 0 to 3 is the side it points to (right, up, left, down).
/// </summary>
public class BarrelHolder : BaseWeapon {
	public int m_direction = 0;
}
