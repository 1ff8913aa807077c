// Stand-in for the analytics plug-in: nothing is sent; a screen logged is written as a line.
using System;
using UnityEngine;

/// <summary>
/// Analytics.
/// </summary>
public class GoogleAnalyticsV3 : MonoBehaviour {

	/// <summary>
	/// Logs a screen.
	/// </summary>
	public void LogScreen (string title) {
		Console.WriteLine("analytics: screen " + title);
	}
}
