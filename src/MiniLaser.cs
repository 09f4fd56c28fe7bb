using UnityEngine;

/// <summary>
/// A mini laser; it works in pairs, the beam running to its connected partner.
/// </summary>
public class MiniLaser : BaseWeapon {
	public MiniLaser connectedLaser{
		get{
			return (MiniLaser)m_partner;
		}
	}
}
