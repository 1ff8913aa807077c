using UnityEngine;
using UnityEngine.UI;
using System;

public class Game : MonoBehaviour {

	private const int RETRIES_TO_SHOW_ADS = 3;
	private const float TIME_TO_GO_GAME_OVER = 1f;

	/// <summary>
	/// The state.
	/// </summary>
	private enum STATE {
		GO_TO_INITIAL_POSITION, ENTER_ENEMY, WAIT, AXE_GROW, AXE_FALL, AXE_UNGROW, AXE_UP, GO_TO_NEXT_POSITION, MOVE_CAMERA, GAME_OVER
	}

	/// <summary>
	/// The state.
	/// </summary>
	private STATE _state;

	/// <summary>
	/// The state.
	/// </summary>
	private STATE state {
		get { return _state; }
		// Every assignment goes through ChangeState, so setting the state also runs that state's
		// entry actions.
		set { ChangeState(value); }
	}

	/// <summary>
	/// The character.
	/// </summary>
	public Character character;

	/// <summary>
	/// The enemy prefabs.
	/// </summary>
	public Enemy[] enemyPrefabs;

	/// <summary>
	/// The enemy instance.
	/// </summary>
	private Enemy enemyInstance;

	/// <summary>
	/// The score text.
	/// </summary>
	public Text scoreText;

	/// <summary>
	/// The score.
	/// </summary>
	private int _score = 0;

	/// <summary>
	/// Gets or sets the score.
	/// </summary>
	/// <value>The score.</value>
	private int score {
		get { return _score; }
		set {
			_score = value;
			scoreText.text = "" + _score;
		}
	}

	/// <summary>
	/// The play times.
	/// </summary>
	private int playTimes = 1;

	// Use this for initialization
	void Start () {
		state = STATE.GO_TO_INITIAL_POSITION;
		AdMobWrapper.Init ();
	}
	
	/// <summary>
	/// Touch down.
	/// </summary>
	public void TouchDown () {
		if (state == STATE.WAIT) {
			state = STATE.AXE_GROW;
		}
	}

	/// <summary>
	/// Touch up.
	/// </summary>
	public void TouchUp () {
		if (state == STATE.AXE_GROW) {
			state = STATE.AXE_FALL;
		}
	}

	/// <summary>
	/// Changes the state of the game.
	/// </summary>
	/// <param name="newState">New state.</param>
	private void ChangeState(STATE newState) {
		// Leaving AXE_GROW stops the growth first, whichever state comes next.
		switch (state) {
		case STATE.AXE_GROW:
			character.StopHandleGrow();
			break;
		default:
			break;
		}

		// The field is set before the second switch so that nested assignments made from callbacks
		// see the new state.
		_state = newState;
		switch (state) {
		case STATE.GO_TO_INITIAL_POSITION:
			score = 0;
			character.GoToInitialPosition(delegate {state = STATE.ENTER_ENEMY;});
			break;
		case STATE.ENTER_ENEMY:
			/* Choose a random enemy */
			enemyInstance = Instantiate ( enemyPrefabs[ UnityEngine.Random.Range(0, enemyPrefabs.Length) ]) as Enemy;
			enemyInstance.GoToInitialPosition(delegate {state = STATE.WAIT;});
			break;
		case STATE.AXE_GROW:
			character.StartHandleGrow();
			break;
		case STATE.AXE_FALL:
			character.FallAxe(delegate {state = STATE.AXE_UNGROW;});
			break;
		case STATE.AXE_UNGROW:
			// The blade has already met the foe during the fall, so IsDead reflects the result of
			// this swing.
			if (enemyInstance.IsDead()) {
				score++;
			}
			// The hero's target is one foe width past the foe's right edge; Character adds one
			// more body width to it.
			float posX = enemyInstance.body.renderer.bounds.max.x + enemyInstance.body.renderer.bounds.size.x;
			character.StartHandleUngrow(posX, enemyInstance.IsDead(), delegate {state = STATE.AXE_UP;});
			break;
		case STATE.AXE_UP:
			character.UpAxe(delegate {
				if (enemyInstance.IsDead()) {
					Destroy(enemyInstance.gameObject);
					state = STATE.GO_TO_NEXT_POSITION;
				} else {
					character.WaitDeath();
					enemyInstance.KillCharacter(delegate {
						AppData.record = _score;
						// The game-over state is set a fixed 1 second after the foe wins, leaving
						// time for the death clip.
						Invoke("SetGameOver", TIME_TO_GO_GAME_OVER);
					});
				}
			});
			break;
		case STATE.GO_TO_NEXT_POSITION:
			character.GoToNextPosition(delegate {state = STATE.MOVE_CAMERA;});
			break;
		case STATE.MOVE_CAMERA:
			CameraSmooth.GetCameraSmooth().MoveCamera(delegate {state = STATE.ENTER_ENEMY;});
			break;
		case STATE.GAME_OVER:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Sets the game over.
	/// </summary>
	public void SetGameOver() {
		state = STATE.GAME_OVER;
	}

	/// <summary>
	/// Raises the retry event.
	/// </summary>
	public void OnRetry() {
		// Every third retry shows an interstitial; the counter starts at 1 and wraps to 0 before
		// the increment.
		if (playTimes == RETRIES_TO_SHOW_ADS) {
			AdMobWrapper.ShowInterstitial();
			playTimes = 0;
		}
		playTimes ++;
		AppData.record = score;
		score = 0;
		// The old foe is still present after a loss because only a dead foe is destroyed in
		// AXE_UP.
		enemyInstance.Dissapear();
		character.Reset();
		state = STATE.GO_TO_INITIAL_POSITION;
	}

	/// <summary>
	/// Determines whether this instance is game over state.
	/// </summary>
	/// <returns><c>true</c> if this instance is game over; otherwise, <c>false</c>.</returns>
	public bool IsGameOver() {
		return state == STATE.GAME_OVER;
	}
}
