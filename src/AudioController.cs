using UnityEngine;

/// <summary>
/// Audio Controller.
/// </summary>
public class AudioController : MonoBehaviour {

	/// <summary>
	/// The audio controller of the scene.
	/// </summary>
	private static AudioController audioController;

	/// <summary>
	/// The main music.
	/// </summary>
	public AudioSource mainMusic;

	/// <summary>
	/// The game over effect.
	/// </summary>
	public AudioSource gameOverEffect;

	/// <summary>
	/// The enemy death effect.
	/// </summary>
	public AudioSource enemyDeathEffect;

	/// <summary>
	/// The axe grow.
	/// </summary>
	public AudioSource axeGrow;

	/// <summary>
	/// The axe fall effect.
	/// </summary>
	public AudioSource axeFallEffect;

	/// <summary>
	/// The oops effect.
	/// </summary>
	public AudioSource oopsEffect;

	/// <summary>
	/// The step effect.
	/// </summary>
	public AudioSource stepEffect;

	/// <summary>
	/// The help effect.
	/// </summary>
	public AudioSource helpEffect;

	/// <summary>
	/// The death effect.
	/// </summary>
	public AudioSource deathEffect;

	void Awake () {
		audioController = this;
		// The mute kept from the last start is applied again.
		Mute (IsMuteMusic ());
	}

	/// <summary>
	/// Plays the main music.
	/// </summary>
	public static void PlayMainMusic () {
		audioController.mainMusic.Play ();
	}

	/// <summary>
	/// Stops the main music.
	/// </summary>
	public static void StopMainMusic () {
		audioController.mainMusic.Stop ();
	}

	/// <summary>
	/// Plays the game over effect.
	/// </summary>
	public static void PlayGameOverEffect () {
		audioController.gameOverEffect.Play ();
	}

	/// <summary>
	/// Plays the enemy death effect.
	/// </summary>
	public static void PlayEnemyDeathEffect () {
		audioController.enemyDeathEffect.Play ();
	}

	/// <summary>
	/// Plays the axe grow.
	/// </summary>
	public static void PlayAxeGrow () {
		audioController.axeGrow.Play ();
	}

	/// <summary>
	/// Stops the axe grow.
	/// </summary>
	public static void StopAxeGrow () {
		audioController.axeGrow.Stop ();
	}

	/// <summary>
	/// Plays the axe fall effect.
	/// </summary>
	public static void PlayAxeFallEffect () {
		audioController.axeFallEffect.Play ();
	}

	/// <summary>
	/// Plays the oops effect.
	/// </summary>
	public static void PlayOopsEffect () {
		audioController.oopsEffect.Play ();
	}

	/// <summary>
	/// Plays the step effect.
	/// </summary>
	public static void PlayStepEffect () {
		audioController.stepEffect.Play ();
	}

	/// <summary>
	/// Stops the step effect.
	/// </summary>
	public static void StopStepEffect () {
		audioController.stepEffect.Stop ();
	}

	/// <summary>
	/// Plays the help effect.
	/// </summary>
	public static void PlayHelpEffect () {
		audioController.helpEffect.Play ();
	}

	/// <summary>
	/// Stops the help effect.
	/// </summary>
	public static void StopHelpEffect () {
		audioController.helpEffect.Stop ();
	}

	/// <summary>
	/// Plays the death effect.
	/// </summary>
	public static void PlayDeathEffect () {
		audioController.deathEffect.Play ();
	}

	/// <summary>
	/// Mutes or unmutes every sound, and keeps it in PlayerPrefs.
	/// </summary>
	/// <param name="mute">If set to <c>true</c>, mute.</param>
	public static void Mute (bool mute) {
		PlayerPrefs.SetInt ("mute", mute ? 1 : 0);
		AudioListener.volume = mute ? 0f : 1f;
	}

	/// <summary>
	/// Determines whether the sound is muted.
	/// </summary>
	/// <returns><c>true</c> if it is muted; otherwise, <c>false</c>.</returns>
	public static bool IsMuteMusic () {
		return PlayerPrefs.GetInt ("mute") == 1;
	}
}
