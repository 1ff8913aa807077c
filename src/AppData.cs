using UnityEngine;

/// <summary>
/// The data kept between games.
/// </summary>
public static class AppData {

	/// <summary>
	/// The score of the last game.
	/// </summary>
	public static int lastScore;

	/// <summary>
	/// Gets the best score, kept in PlayerPrefs; setting it records the score of the game just
	/// ended as lastScore, and keeps it as the best only when it beats it.
	/// </summary>
	/// <value>The record.</value>
	public static int record {
		get { return PlayerPrefs.GetInt("record"); }
		set {
			lastScore = value;
			if (value > record) {
				PlayerPrefs.SetInt("record", value);
			}
		}
	}

	/// <summary>
	/// Gets or sets whether the tutorial is still to show, kept in PlayerPrefs.
	/// </summary>
	/// <value><c>true</c> until it is cleared.</value>
	public static bool showTutorial {
		get { return PlayerPrefs.GetInt("showTutorial", 1) == 1; }
		set { PlayerPrefs.SetInt("showTutorial", value ? 1 : 0); }
	}
}
