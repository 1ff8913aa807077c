using UnityEngine;
using System;

/// <summary>
/// Camera Smooth: slides the main camera after the character.
/// </summary>
public class CameraSmooth : MonoBehaviour {

	/// <summary>
	/// The camera smooth of the scene.
	/// </summary>
	private static CameraSmooth cameraSmooth;

	/// <summary>
	/// The character.
	/// </summary>
	public Character character;

	/// <summary>
	/// The move speed.
	/// </summary>
	public float moveSpeed = 5f;

	/// <summary>
	/// The move delegate.
	/// </summary>
	private Action moveDelegate;

	void Awake () {
		cameraSmooth = this;
	}

	// Update is called once per frame
	void Update () {
		if (moveDelegate != null) {
			// Stops where the character stands again at the offset it had when it first stopped.
			float targetX = character.transform.position.x - character.GetDefaultCameraOffsetX();
			float positionX = Mathf.Min(transform.position.x + Time.deltaTime * moveSpeed, targetX);
			transform.position = new Vector3 (positionX, transform.position.y, transform.position.z);

			/* Wait point */
			if (positionX == targetX) {
				Action finished = moveDelegate;
				moveDelegate = null;
				finished();
			}
		}
	}

	/// <summary>
	/// Gets the camera smooth of the scene.
	/// </summary>
	/// <returns>The camera smooth.</returns>
	public static CameraSmooth GetCameraSmooth () {
		return cameraSmooth;
	}

	/// <summary>
	/// Moves the camera after the character.
	/// </summary>
	public void MoveCamera (Action moveDelegate) {
		this.moveDelegate = moveDelegate;
	}
}
