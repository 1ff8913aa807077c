using UnityEngine;
using System;

/// <summary>
/// Character Controller.
/// </summary>
public class Character : MonoBehaviour {

	/// <summary>
	/// The state.
	/// </summary>
	private enum STATE {
		NONE, GO_TO_INITIAL_POSITION, AXE_GROW, AXE_FALL, AXE_UNGROW, AXE_UP, GO_TO_NEXT_POSITION, WAIT_DEATH, DEAD
	}

	/// <summary>
	/// The body.
	/// </summary>
	public GameObject body;

	/// <summary>
	/// The axe.
	/// </summary>
	public GameObject axe;

	/// <summary>
	/// The handle.
	/// </summary>
	public GameObject handle;

	/// <summary>
	/// The stick.
	/// </summary>
	public GameObject stick;

	/// <summary>
	/// The blade.
	/// </summary>
	public GameObject blade;

	/// <summary>
	/// The halo.
	/// </summary>
	public GameObject halo;

	/// <summary>
	/// The state.
	/// </summary>
	private STATE state = STATE.NONE;

	/// <summary>
	/// The animation delegate.
	/// </summary>
	private Action animationDelegate;

	/// <summary>
	/// The grave prefab.
	/// </summary>
	public GameObject gravePrefab;

	/// <summary>
	/// The initial body position.
	/// </summary>
	private Vector3 bodyPosition;

	/// <summary>
	/// The initial body rotation.
	/// </summary>
	private Vector3 bodyRotation;

	/// <summary>
	/// The axe position.
	/// </summary>
	private Vector3 axePosition;

	/// <summary>
	/// The axe rotation.
	/// </summary>
	private Vector3 axeRotation;

	/// <summary>
	/// The initial position x.
	/// </summary>
	private float initialPositionX;

	/// <summary>
	/// The default offset camera x.
	/// </summary>
	private float defaultCameraOffsetX;

	/// <summary>
	/// The enter speed.
	/// </summary>
	public float enterSpeed = 1f;

	/// <summary>
	/// The run speed.
	/// </summary>
	public float runSpeed = 5f;

	/// <summary>
	/// The left margin percent.
	/// </summary>
	public float leftMarginPercent = 0.2f;

	/// <summary>
	/// The max stick scale.
	/// </summary>
	private float maxStickScale;

	/// <summary>
	/// The grow speed.
	/// </summary>
	public float growSpeed = 50f;
	
	/// <summary>
	/// The initial stick scale.
	/// </summary>
	private float initialStickScale;

	/// <summary>
	/// The ungrow speed.
	/// </summary>
	public float unGrowSpeed = 80f;

	/// <summary>
	/// The next position x.
	/// </summary>
	private float nextCharacterPositionX;

	// Use this for initialization
	void Start () {
		/* Axe init */
		float stickSizeY = stick.renderer.bounds.size.y;
		// The stick may grow until the axe reaches past the right screen edge: the world x of 1.3
		// screen widths, scaled by the stick's current ratio of scale to rendered height. With
		// localScale.y 1, height 0.5 and that point at x 8, the cap is 16.
		maxStickScale = (stick.transform.localScale.y * Camera.main.ScreenToWorldPoint(new Vector3 (Screen.width * 1.3f, 0, 0)).x) / stickSizeY;
		
		/* Body init */
		bodyPosition = body.transform.localPosition;
		// Body and axe transforms are captured once here so Reset can restore them after the walk,
		// fall and death animations have moved them.
		bodyRotation = body.transform.localEulerAngles;

		/* Axe init */
		axePosition = axe.transform.localPosition;
		axeRotation = axe.transform.localEulerAngles;
		// Ungrow shrinks back to this scale, so it must be read before any growth happens.
		initialStickScale = stick.transform.localScale.y;

		/* Reset */
		Reset();
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset() {
		/* Reposition */
		float posX = Camera.main.ScreenToWorldPoint (new Vector3 (-Screen.width * leftMarginPercent, 0, 0)).x - body.renderer.bounds.size.x;
		// Starts the hero off screen to the left, one body width beyond the left margin mirrored
		// past the screen edge, so GO_TO_INITIAL_POSITION has a distance to walk.
		transform.position = new Vector3 (posX, transform.position.y);
		// The hero stops with its centre half a body width to the right of the left margin.
		initialPositionX = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * leftMarginPercent, 0, 0)).x + body.renderer.bounds.size.x / 2f;
		
		/* Body reset */
		body.transform.localPosition = bodyPosition;
		body.transform.localEulerAngles = bodyRotation;

		/* Axe reset */
		axe.transform.localPosition = axePosition;
		axe.transform.localEulerAngles = axeRotation;

		// Clearing the state stops Update from moving anything until GoToInitialPosition is called
		// again.
		state = STATE.NONE;
	}

	// Update is called once per frame
	void Update () {
		float positionX;
		switch (state) {
		case STATE.GO_TO_INITIAL_POSITION:
			// Clamping with Min lets the equality test below hit exactly, even when a long frame
			// would overshoot.
			positionX = Mathf.Min(transform.position.x + Time.deltaTime * enterSpeed, initialPositionX);
			transform.position = new Vector3 (positionX, transform.position.y);
			
			/* Wait point */
			if (positionX == initialPositionX) {
				state = STATE.NONE;
				FinishAnimation();

				/* Save old camera offset */
				defaultCameraOffsetX = transform.position.x - Camera.main.transform.position.x;

				animation.Play("CharacterWait");
			}
			break;
		case STATE.AXE_GROW:
			// Growth is capped at maxStickScale, so holding the touch longer never makes the axe
			// longer than the limit.
			float sizeY = Mathf.Min(stick.transform.localScale.y + Time.deltaTime * growSpeed, maxStickScale);
			stick.transform.localScale = new Vector3(stick.transform.localScale.x, sizeY);
			// The stick and blade are re-stacked on every frame so the blade stays at the stick's
			// tip while the scale changes.
			SetAxePositionY();

			float baseHalo = halo.transform.localScale.x;
			// The halo grows in steps of 0.01 until its top reaches the blade's top; the cap at 10
			// ends the loop even if it never gets there.
			while (halo.renderer.bounds.max.y < blade.renderer.bounds.max.y && baseHalo < 10f) {
				baseHalo += 0.01f;
				halo.transform.localScale = new Vector3(baseHalo, baseHalo);
			}

			/* Max point */
			if (sizeY == maxStickScale) {
				// At the cap only the state and the sound stop; the game keeps AXE_GROW until the
				// touch is released.
				state = STATE.NONE;
				AudioController.StopAxeGrow();
			}
			break;
		case STATE.AXE_UNGROW:
			// Shrinks back no lower than the scale captured in Start.
			sizeY = Mathf.Max(stick.transform.localScale.y - Time.deltaTime * unGrowSpeed, initialStickScale);
			stick.transform.localScale = new Vector3(stick.transform.localScale.x, sizeY);
			SetAxePositionY();
			
			/* Wait point */
			if (sizeY == initialStickScale) {
				state = STATE.NONE;
				FinishAnimation();
			}

			// The halo is cleared on every ungrow frame so none of it is left over for the next
			// grow.
			halo.transform.localScale = Vector3.zero;
			halo.transform.localEulerAngles = Vector3.zero;
			break;
		case STATE.GO_TO_NEXT_POSITION:
			// Same clamp as the entrance walk, but aimed at the target given to StartHandleUngrow.
			positionX = Mathf.Min(transform.position.x + Time.deltaTime * runSpeed, nextCharacterPositionX);
			transform.position = new Vector3 (positionX, transform.position.y);
			
			/* Wait point */
			if (positionX == nextCharacterPositionX) {
				state = STATE.NONE;
				FinishAnimation();

				animation.Play("CharacterWait");
				AudioController.StopStepEffect();
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Sets the position y of handle, stick and blade.
	/// </summary>
	void SetAxePositionY () {
		switch (state) {
		case STATE.AXE_GROW:
			stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, handle.transform.localPosition.y + handle.renderer.bounds.size.y);
			blade.transform.localPosition = new Vector3(blade.transform.localPosition.x, stick.transform.localPosition.y + stick.renderer.bounds.size.y);
			break;
		case STATE.AXE_UNGROW:
			// While ungrowing, offsets use bounds width instead of height, apparently because the
			// axe is rotated after the fall.
			stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, handle.transform.localPosition.y + handle.renderer.bounds.size.x);
			blade.transform.localPosition = new Vector3(blade.transform.localPosition.x, stick.transform.localPosition.y + stick.renderer.bounds.size.x);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Goes to initial position.
	/// </summary>
	public void GoToInitialPosition(Action animationDelegate) {
		// Only one callback is held; each new action replaces it, and FinishAnimation fires
		// whichever was set last.
		this.animationDelegate = animationDelegate;

		animation.Play("CharacterWalk");
		state = STATE.GO_TO_INITIAL_POSITION;
	}

	/// <summary>
	/// Starts the handle grow.
	/// </summary>
	public void StartHandleGrow() {
		state = STATE.AXE_GROW;
		AudioController.PlayAxeGrow();
	}

	/// <summary>
	/// Stops the handle grow.
	/// </summary>
	public void StopHandleGrow() {
		state = STATE.NONE;
		AudioController.StopAxeGrow();
	}

	/// <summary>
	/// Starts the handle ungrow.
	/// </summary>
	/// <param name="nextPosX">Next position x.</param>
	public void StartHandleUngrow(float nextPosX, bool enemyDeath, Action animationDelegate) {
		this.animationDelegate = animationDelegate;
		// Turned off so the blade cannot hit the foe a second time while the axe shrinks.
		blade.GetComponent<Collider2D>().enabled=false;
		// The target lies one body width beyond the point given by the caller.
		nextCharacterPositionX = nextPosX + body.renderer.bounds.size.x;
		state = STATE.AXE_UNGROW;

		if (!enemyDeath) {
			AudioController.PlayOopsEffect();
		}
	}

	/// <summary>
	/// Fall the axe.
	/// </summary>
	public void FallAxe(Action animationDelegate) {
		this.animationDelegate = animationDelegate;

		AudioController.PlayAxeFallEffect();
		// The collider is on only from the fall until the ungrow, which is when the blade can
		// kill.
		blade.GetComponent<Collider2D>().enabled = true;
		animation.Play("CharacterAxeFall");
		float animationTime = animation.GetClip("CharacterAxeFall").length;
		// The callback runs once the clip's length has passed, not from an animation event.
		Invoke("FinishAnimation", animationTime);
	}

	/// <summary>
	/// Uping the axe.
	/// </summary>
	public void UpAxe(Action animationDelegate) {
		this.animationDelegate = animationDelegate;

		animation.Play("CharacterAxeUp");
		float animationTime = animation.GetClip("CharacterAxeUp").length;
		Invoke("FinishAnimation", animationTime);
	}

	/// <summary>
	/// Goes to next position.
	/// </summary>
	public void GoToNextPosition(Action animationDelegate) {
		this.animationDelegate = animationDelegate;

		animation.Play("CharacterWalk");
		state = STATE.GO_TO_NEXT_POSITION;

		AudioController.PlayStepEffect();
	}

	/// <summary>
	/// Waits the death.
	/// </summary>
	public void WaitDeath() {
		state = STATE.WAIT_DEATH;
		animation.Play("CharacterAfraid");

		AudioController.PlayHelpEffect();
	}

	/// <summary>
	/// Finishs the animation.
	/// </summary>
	public void FinishAnimation() {
		// Wait points call this from Update, and Invoke calls it on a timer; a null delegate is
		// skipped.
		if (animationDelegate != null) {
			animationDelegate();
		}
	}

	/// <summary>
	/// Gets the default position x camera.
	/// </summary>
	/// <returns>The default position x camera.</returns>
	public float GetDefaultCameraOffsetX () {
		return defaultCameraOffsetX;
	}

	/// <summary>
	/// Raises the trigger enter2 d event.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter2D(Collider2D other) {
		// Any trigger on the hero counts as its death; the axe's own collider sits on the blade.
		state = STATE.DEAD;
		animation.Play("CharacterDead");

		AudioController.StopHelpEffect();
		AudioController.PlayDeathEffect();

		float animationTime = animation.GetClip("CharacterDead").length;
		// The grave appears once the death clip has played.
		Invoke("FinishAnimationDeath", animationTime);
	}

	/// <summary>
	/// Finishs the animation death.
	/// </summary>
	private void FinishAnimationDeath() {
		GameObject grave = Instantiate(gravePrefab) as GameObject;
		// The grave keeps the prefab's y and z and takes only the body's x.
		grave.transform.position = new Vector3 (body.renderer.bounds.center.x, grave.transform.position.y, grave.transform.position.z);
	}
}
