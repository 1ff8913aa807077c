// Stand-in for the Unity engine (its 4.6 API): not the engine, only the components that the game's
// scripts call: sprites, colliders, animations, the camera, particles, sound and the UI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// A blank placeholder picture: a size in world units and a pivot, each part of the size.
	/// </summary>
	public sealed class Sprite : Object {

		/// <summary>
		/// The size and the pivot.
		/// </summary>
		public Vector3 size, pivot;

		/// <summary>
		/// Makes a sprite.
		/// </summary>
		public Sprite (string name, float width, float height, float pivotX, float pivotY) {
			this.name = name;
			size = new Vector3(width, height);
			pivot = new Vector3(pivotX, pivotY);
		}
	}

	/// <summary>
	/// What draws an object.
	/// </summary>
	public class Renderer : Component {

		/// <summary>
		/// The sorting layer.
		/// </summary>
		public string sortingLayerName;

		/// <summary>
		/// The world box around the sprite.
		/// </summary>
		public Bounds bounds {
			get {
				Sprite sprite = this is SpriteRenderer ? ((SpriteRenderer)this).sprite : null;
				if (sprite == null) {
					return new Bounds(transform.position, Vector3.zero);
				}
				Vector3 min = new Vector3(-sprite.pivot.x * sprite.size.x, -sprite.pivot.y * sprite.size.y);
				return transform.Box(min, min + sprite.size);
			}
		}
	}

	/// <summary>
	/// What draws a sprite.
	/// </summary>
	public sealed class SpriteRenderer : Renderer {

		/// <summary>
		/// The sprite.
		/// </summary>
		public Sprite sprite;
	}

	/// <summary>
	/// A 2D collider.
	/// </summary>
	public abstract class Collider2D : Component {

		/// <summary>
		/// Whether it collides.
		/// </summary>
		public bool enabled = true;

		/// <summary>
		/// The world box around it.
		/// </summary>
		public abstract Bounds bounds { get; }
	}

	/// <summary>
	/// A box collider.
	/// </summary>
	public sealed class BoxCollider2D : Collider2D {

		/// <summary>
		/// The size and the offset from the object's pivot.
		/// </summary>
		public Vector3 size = new Vector3(1, 1), offset;

		/// <summary>
		/// The world box around it.
		/// </summary>
		public override Bounds bounds { get { return transform.Box(offset - size * 0.5f, offset + size * 0.5f); } }
	}

	/// <summary>
	/// A linear curve.
	/// </summary>
	public sealed class AnimationCurve {

		/// <summary>
		/// The two keys.
		/// </summary>
		private float timeStart, valueStart, timeEnd, valueEnd;

		/// <summary>
		/// Makes a straight curve between two keys.
		/// </summary>
		public static AnimationCurve Linear (float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };
		}

		/// <summary>
		/// The value at a time; exactly the last key from its time on.
		/// </summary>
		public float Evaluate (float time) {
			float part = (time - timeStart) / (timeEnd - timeStart);
			return part >= 1 ? valueEnd : valueStart + (valueEnd - valueStart) * Math.Max(part, 0);
		}
	}

	/// <summary>
	/// A clip: a length, and curves on the z rotation of children.
	/// </summary>
	public sealed class AnimationClip : Object {

		/// <summary>
		/// The length in seconds.
		/// </summary>
		public float length;

		/// <summary>
		/// The curves, by the child's name.
		/// </summary>
		internal List<(string path, AnimationCurve curve)> curves = new List<(string, AnimationCurve)>();

		/// <summary>
		/// Sets a curve on a child's z rotation (localEulerAngles.z, the only property animated here).
		/// </summary>
		public void SetCurve (string relativePath, Type type, string propertyName, AnimationCurve curve) {
			curves.Add((relativePath, curve));
		}
	}

	/// <summary>
	/// Plays clips.
	/// </summary>
	public sealed class Animation : Component {

		/// <summary>
		/// The default clip.
		/// </summary>
		public AnimationClip clip;

		/// <summary>
		/// The clips by name.
		/// </summary>
		private Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		/// <summary>
		/// The clip playing.
		/// </summary>
		private AnimationClip playing;

		/// <summary>
		/// The time played.
		/// </summary>
		private float time;

		/// <summary>
		/// Adds a clip under a name.
		/// </summary>
		public void AddClip (AnimationClip clip, string newName) {
			clips[newName] = clip;
		}

		/// <summary>
		/// Gets a clip by name.
		/// </summary>
		public AnimationClip GetClip (string name) {
			return clips.TryGetValue(name, out AnimationClip found) ? found : null;
		}

		/// <summary>
		/// Plays the default clip.
		/// </summary>
		public bool Play () {
			return Play(clip);
		}

		/// <summary>
		/// Plays a clip by name.
		/// </summary>
		public bool Play (string animation) {
			return Play(GetClip(animation));
		}

		/// <summary>
		/// Plays a clip from its start.
		/// </summary>
		private bool Play (AnimationClip clip) {
			playing = clip;
			time = 0;
			return clip != null;
		}

		/// <summary>
		/// Moves the clip playing on and applies its curves; it stops at its end.
		/// </summary>
		internal void Sample (float deltaTime) {
			if (playing == null) {
				return;
			}
			time = Math.Min(time + deltaTime, playing.length);
			foreach (var curve in playing.curves) {
				Transform part = transform.Find(curve.path);
				part.localEulerAngles = new Vector3(part.localEulerAngles.x, part.localEulerAngles.y, curve.curve.Evaluate(time));
			}
			if (time == playing.length) {
				playing = null;
			}
		}
	}

	/// <summary>
	/// An orthographic camera.
	/// </summary>
	public sealed class Camera : Component {

		/// <summary>
		/// Half the height seen, in world units.
		/// </summary>
		public float orthographicSize = 5f;

		/// <summary>
		/// The first camera of the scene.
		/// </summary>
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); } }

		/// <summary>
		/// Turns a point of the screen, in pixels, into the world.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 position) {
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(transform.position.x + (position.x / Screen.width * 2 - 1) * halfWidth, transform.position.y + (position.y / Screen.height * 2 - 1) * orthographicSize, position.z);
		}
	}

	/// <summary>
	/// A particle system; it only records that it plays.
	/// </summary>
	public sealed class ParticleSystem : Component {

		/// <summary>
		/// Whether it plays.
		/// </summary>
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Plays it.
		/// </summary>
		public void Play () {
			isPlaying = true;
		}
	}

	/// <summary>
	/// A sound.
	/// </summary>
	public sealed class AudioClip : Object {
	}

	/// <summary>
	/// What hears every sound.
	/// </summary>
	public static class AudioListener {

		/// <summary>
		/// The volume of every sound; 0 silences them.
		/// </summary>
		public static float volume = 1f;
	}

	/// <summary>
	/// A speaker; it writes a line when its sound starts or stops, unless the sound is silenced.
	/// </summary>
	public sealed class AudioSource : Component {

		/// <summary>
		/// The sound.
		/// </summary>
		public AudioClip clip;

		/// <summary>
		/// Whether it plays.
		/// </summary>
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Plays the sound from its start.
		/// </summary>
		public void Play () {
			isPlaying = true;
			Say("plays");
		}

		/// <summary>
		/// Stops the sound.
		/// </summary>
		public void Stop () {
			if (isPlaying) {
				isPlaying = false;
				Say("stops");
			}
		}

		/// <summary>
		/// Writes what the sound does, unless it is silenced.
		/// </summary>
		private void Say (string what) {
			if (AudioListener.volume > 0) {
				Console.WriteLine("sound: " + clip.name + " " + what);
			}
		}
	}
}

namespace UnityEngine.UI {

	/// <summary>
	/// A text.
	/// </summary>
	public sealed class Text : Component {

		/// <summary>
		/// The text shown.
		/// </summary>
		public string text;
	}

	/// <summary>
	/// An image.
	/// </summary>
	public sealed class Image : Component {

		/// <summary>
		/// The sprite shown.
		/// </summary>
		public Sprite sprite;
	}

	/// <summary>
	/// A button.
	/// </summary>
	public sealed class Button : Component {

		/// <summary>
		/// The image on the same object.
		/// </summary>
		public Image image { get { return GetComponent<Image>(); } }
	}
}
