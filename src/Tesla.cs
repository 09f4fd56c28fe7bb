using UnityEngine;

/// <summary>
/// A Tesla coil; it works in pairs, lightning running to its connected partner.
/// </summary>
public class Tesla : BaseWeapon {
	public Tesla connectedLightning{
		get{
			return (Tesla)m_partner;
		}
	}
}
