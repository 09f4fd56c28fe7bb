/// <summary>
/// What the player plays with.
/// </summary>
public enum InputType {
	MOUSE,
	TOUCH,
	GAMEPAD,
}
