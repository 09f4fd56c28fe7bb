/// <summary>
/// Whether the round runs or the pause menu is open.
/// </summary>
public enum GAME_STATE {
	GAME,
	MENU,
}
