using System.Collections.Generic;

/// <summary>
/// The texts shown.
/// </summary>
public static class Localization {

	/// <summary>
	/// The texts by key.
	/// </summary>
	private static Dictionary<string, string> texts = new Dictionary<string, string> {
		{ "HI_SCORE", "BEST {0}" }
	};

	/// <summary>
	/// Gets the text of a key.
	/// </summary>
	/// <param name="key">Key.</param>
	public static string Localize (string key) {
		return texts[key];
	}
}
