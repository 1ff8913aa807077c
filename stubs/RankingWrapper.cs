// Stand-in for the sign-in and leaderboard service: nothing leaves the machine; it keeps the best
// score sent and writes each call as a line.
using System;

/// <summary>
/// Sign-in and leaderboard.
/// </summary>
public static class RankingWrapper {

	/// <summary>
	/// The best score sent.
	/// </summary>
	public static int best;

	/// <summary>
	/// Starts the service.
	/// </summary>
	public static void Init () {
	}

	/// <summary>
	/// Signs the player in.
	/// </summary>
	public static void MakeLogin () {
		Console.WriteLine("ranking: signed in");
	}

	/// <summary>
	/// Sends a score; the best is kept.
	/// </summary>
	public static void SendRecord (int score) {
		best = Math.Max(best, score);
		Console.WriteLine("ranking: score " + score + " sent");
	}

	/// <summary>
	/// Shows the board.
	/// </summary>
	public static void ShowRanking (int score) {
		Console.WriteLine("ranking: best " + best + ", yours " + score);
	}
}
