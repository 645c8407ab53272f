public static class Globals
{
	// The key that the saved record, PlayerPrefs "data", is encrypted with (HelpTest writes with it too).
	public const string UnlockKey = "PLACEHOLDER_KEY";
}
