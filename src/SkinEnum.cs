/// <summary>
/// Ragdoll skins.
/// </summary>
public enum SkinEnum {
	F,
}
