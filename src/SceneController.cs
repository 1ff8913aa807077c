using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene controller.
/// </summary>
public class SceneController : MonoBehaviour {

	/// <summary>
	/// The skys.
	/// </summary>
	public List<GameObject> skys;

	/// <summary>
	/// The grounds.
	/// </summary>
	public List<GameObject> grounds;

	/// <summary>
	/// The sprites sky.
	/// </summary>
	public Sprite[] spritesSky;
	/// <summary>
	/// The sprites ground.
	/// </summary>
	public Sprite[] spritesGround;

	/// <summary>
	/// The parallax advance.
	/// </summary>
	public float parallaxAdvance = 0.2f;

	/// <summary>
	/// The camera previous position x.
	/// </summary>
	private float cameraPreviousPosX;

	// Use this for initialization
	void Start () {
		foreach(GameObject go in skys) {
			go.GetComponent<SpriteRenderer>().sprite = spritesSky[Random.Range(0, spritesSky.Length)];
		}

		foreach(GameObject go in grounds) {
			go.GetComponent<SpriteRenderer>().sprite = spritesGround[Random.Range(0, spritesGround.Length)];
		}

		cameraPreviousPosX = Camera.main.transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {
		updateSky();
		updateGround();
	}

	/// <summary>
	/// Updates the sky.
	/// </summary>
	private void updateSky () {
		// The sky scrolls by (1 - parallaxAdvance) of the camera's movement, which leaves it
		// trailing; with 0.2 and a camera step of 10, each sky moves 8 forward, so it drifts back
		// only 2 on screen.
		float addValueX = (cameraPreviousPosX - Camera.main.transform.position.x) * (1-parallaxAdvance);
		cameraPreviousPosX = Camera.main.transform.position.x;

		foreach(GameObject go in skys) {
			go.transform.position = new Vector3(go.transform.position.x - addValueX, go.transform.position.y, go.transform.position.z);
		}
		
		// This is the world x of the screen's left edge.
		float top_left = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		float next = skys[0].transform.position.x + skys[0].renderer.bounds.size.x/2;
		
		// Once the first tile's right edge has passed the left edge of the screen, the tile is
		// moved to the end of the list with a fresh sprite, so the list stays in order from left
		// to right.
		if (next <= top_left) {
			GameObject go = skys[0];
			skys.RemoveAt(0);
			
			// The tile is placed one tile width after the last one; y and z are reset to 0.
			go.transform.position = new Vector3(skys[skys.Count-1].transform.position.x + skys[skys.Count-1].renderer.bounds.size.x, 0, 0);
			skys.Add(go);
			
			go.GetComponent<SpriteRenderer>().sprite = spritesSky[Random.Range(0, spritesSky.Length)];
		}
	}

	/// <summary>
	/// Updates the ground.
	/// </summary>
	private void updateGround () {
		// The ground does no parallax and follows the world, so it is recycled only.
		float top_left = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		float next = grounds[0].transform.position.x + grounds[0].renderer.bounds.size.x/2;
		
		if (next <= top_left) {
			GameObject go = grounds[0];
			grounds.RemoveAt(0);

			go.transform.position = new Vector3(grounds[grounds.Count-1].transform.position.x + grounds[grounds.Count-1].renderer.bounds.size.x, 0, 0);
			grounds.Add(go);

			go.GetComponent<SpriteRenderer>().sprite = spritesGround[Random.Range(0, spritesGround.Length)];
		}
	}
}
