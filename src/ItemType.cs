/// <summary>
/// Weapon kinds by their weapon type number.
/// </summary>
public enum ItemType {
	LASER = 21,
}
