using UnityEngine;
using System;

/// <summary>
/// Enemy Controller
/// </summary>
public class Enemy : MonoBehaviour {

	/// <summary>
	/// The state.
	/// </summary>
	private enum STATE {
		NONE, GO_TO_INITIAL_POSITION, DEAD, KILL_CHARACTER, VICTORY, DISSAPEAR
	}

	/// <summary>
	/// The body.
	/// </summary>
	public GameObject body;

	/// <summary>
	/// The particle emitter.
	/// </summary>
	public ParticleSystem particleEmitter;

	/// <summary>
	/// The state.
	/// </summary>
	private STATE state = STATE.NONE;

	/// <summary>
	/// The left margin percent.
	/// </summary>
	public float leftMarginPercent = 0.2f;

	/// <summary>
	/// The right margin percent.
	/// </summary>
	public float rightMarginPercent = 0.1f;

	/// <summary>
	/// The killer box collider.
	/// </summary>
	public BoxCollider2D killerBoxCollider;

	/// <summary>
	/// The minimum position x.
	/// </summary>
	private float minPosX;

	/// <summary>
	/// The max position x.
	/// </summary>
	private float maxPosX;

	/// <summary>
	/// The run speed.
	/// </summary>
	public float runSpeed = 5f;

	/// <summary>
	/// The animation walk.
	/// </summary>
	public AnimationClip animationWalk;

	/// <summary>
	/// The animation wait.
	/// </summary>
	public AnimationClip animationWait;

	/// <summary>
	/// The animation death.
	/// </summary>
	public AnimationClip animationDeath;

	/// <summary>
	/// The animation dissapear.
	/// </summary>
	public AnimationClip animationDissapear;

	/// <summary>
	/// The initial position.
	/// </summary>
	private Vector3 initialPosition;

	/// <summary>
	/// The wait position x.
	/// </summary>
	private float waitPositionX;

	/// <summary>
	/// The action delegate.
	/// </summary>
	private Action actionDelegate;

	/// <summary>
	/// The grave prefab.
	/// </summary>
	public GameObject gravePrefab;

	void Awake () {
		/* Margins */
		particleEmitter.renderer.sortingLayerName = "Foreground";
		// The foe stops at a random x between these two margins; with width 1000 and margins 0.2
		// and 0.1, that is between screen x 200 and 900.
		minPosX = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * leftMarginPercent, 0, 0)).x;
		maxPosX = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * (1f - rightMarginPercent), 0, 0)).x;
		// Spawns just off the right edge, at 1.1 screen widths.
		float initialPositionX = Camera.main.ScreenToWorldPoint(new Vector3 (Screen.width * 1.1f,0,0)).x;
		initialPosition = new Vector3 (initialPositionX, transform.position.y, transform.position.z);

		transform.position = initialPosition;

		// The first BoxCollider2D found disabled is the one that kills; it is turned on only in
		// KILL_CHARACTER.
		foreach (BoxCollider2D col in GetComponents<BoxCollider2D>()) {
			if (!col.enabled) {
				killerBoxCollider = col;
				break;
			}
		}
	}

	/// <summary>
	/// Goes to initial position.
	/// </summary>
	public void GoToInitialPosition(Action actionDelegate) {
		this.actionDelegate = actionDelegate;

		// A new random stop is picked each time the foe enters.
		waitPositionX = UnityEngine.Random.Range (minPosX, maxPosX);
		animation.clip = animationWalk;
		animation.Play();
		state = STATE.GO_TO_INITIAL_POSITION;
	}

	/// <summary>
	/// Kills the character.
	/// </summary>
	public void KillCharacter(Action actionDelegate) {
		this.actionDelegate = actionDelegate;
		state = STATE.KILL_CHARACTER;
	}

	/// <summary>
	/// Dissapear this instance.
	/// </summary>
	public void Dissapear() {
		state = STATE.DISSAPEAR;

		animation.Play(animationDissapear.name);
		float animationTime = animationDissapear.length;
		Invoke("FinishAnimationDissapear", animationTime);
	}

	// Update is called once per frame
	void Update () {
		float positionX;
		switch (state) {
		case STATE.GO_TO_INITIAL_POSITION:
			// Walks left and clamps at the stop so the equality test hits exactly.
			positionX = Mathf.Max(transform.position.x - Time.deltaTime * runSpeed, waitPositionX);
			transform.position = new Vector3 (positionX, transform.position.y);

			if (positionX == waitPositionX) {
				state = STATE.NONE;
				FinishAction();

				animation.Play(animationWait.name);
			}
			break;
		case STATE.KILL_CHARACTER:
			// In KILL_CHARACTER there is no stop; the foe walks left until its now-enabled
			// collider reaches the hero.
			killerBoxCollider.enabled = true;
			positionX = transform.position.x - Time.deltaTime * runSpeed;
			transform.position = new Vector3 (positionX, transform.position.y);

			animation.Play(animationWalk.name);
			break;
		}
	}

	/// <summary>
	/// Finishs the action.
	/// </summary>
	public void FinishAction() {
		if (actionDelegate != null) {
			actionDelegate();
		}
	}

	/// <summary>
	/// Determines whether this instance is dead.
	/// </summary>
	/// <returns><c>true</c> if this instance is dead; otherwise, <c>false</c>.</returns>
	public bool IsDead () {
		return state == STATE.DEAD;
	}

	/// <summary>
	/// Raises the trigger enter2 d event.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter2D(Collider2D other) {
		// Touching the hero means the foe has won; any other trigger is taken as the blade.
		if (other.gameObject.GetComponent<Character>() != null) {
			state = STATE.VICTORY;
			animation.Play(animationWait.name);

			FinishAction ();
		} else if (state != STATE.DEAD) {
			AudioController.PlayEnemyDeathEffect();
			
			particleEmitter.Play();
			
			state = STATE.DEAD;
			
			// Puts the body back at its spawn height before the death clip plays.
			transform.position = new Vector3(transform.position.x, initialPosition.y, transform.position.z);
			
			animation.Play(animationDeath.name);
			float animationTime = animationDeath.length;
			Invoke("FinishAnimationDeath", animationTime);
		}
	}

	/// <summary>
	/// Finishs the animation death.
	/// </summary>
	private void FinishAnimationDeath() {
		GameObject grave = Instantiate(gravePrefab) as GameObject;
		grave.transform.position = new Vector3 (body.renderer.bounds.center.x, grave.transform.position.y, grave.transform.position.z);
	}

	/// <summary>
	/// Finishs the animation dissapear.
	/// </summary>
	private void FinishAnimationDissapear() {
		// Destroys the object at once when the disappear clip ends.
		DestroyImmediate (gameObject);
	}
}
