/// <summary>
/// Which controller menu the input manager serves.
/// </summary>
public enum MenuType {
	INGAME,
	SPEED,
}
