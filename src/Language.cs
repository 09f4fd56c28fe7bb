/// <summary>
/// Interface languages; the value is the dropdown index and the localization column, NULL means the current one.
/// </summary>
public enum Language {
	EN,
	RU,
	UA,
	NULL,
}
