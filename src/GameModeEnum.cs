/// <summary>
/// Game modes as GameMode numbers them.
/// </summary>
public enum GameModeEnum {
	DESTROYER = GameMode.M_LAB_DESTROYER,
}
