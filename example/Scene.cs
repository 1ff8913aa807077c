// The example plays the engine's part: it builds the game's scene in code, as the scene file would
// hold it, runs its frames and turns each typed command into the touch or button a player would use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, and the commands that play it.
/// </summary>
public class Scene {

	/// <summary>
	/// The length of a frame.
	/// </summary>
	public const float FRAME = 1f / 60;

	/// <summary>
	/// The height of the ground.
	/// </summary>
	private const float GROUND = -2f;

	/// <summary>
	/// The menu.
	/// </summary>
	public MenuController menu;

	/// <summary>
	/// The game.
	/// </summary>
	public Game game;

	/// <summary>
	/// The hero.
	/// </summary>
	public Character hero;

	/// <summary>
	/// The commands of one word: the buttons and the screen's tap.
	/// </summary>
	private Dictionary<string, Action> buttons;

	/// <summary>
	/// Builds the scene and loads it, as the engine does, with its first frame.
	/// </summary>
	public static Scene Build () {
		Engine.Clear();
		Application.loadedLevelName = "Game";
		Scene scene = new Scene();

		GameObject camera = new GameObject("camera");
		camera.AddComponent<Camera>().orthographicSize = 3;
		camera.transform.position = new Vector3(0, 0, -10);

		GameObject audio = new GameObject("audio");
		AudioController audioController = audio.AddComponent<AudioController>();
		foreach (FieldInfo field in typeof(AudioController).GetFields().Where(field => field.FieldType == typeof(AudioSource))) {
			AudioSource source = audio.AddComponent<AudioSource>();
			source.clip = new AudioClip { name = field.Name };
			field.SetValue(audioController, source);
		}

		SceneController background = new GameObject("background").AddComponent<SceneController>();
		background.skys = Tiles("sky");
		background.grounds = Tiles("ground");
		background.spritesSky = new[] { new Sprite("sky1", 10, 6, 0.5f, 0.5f), new Sprite("sky2", 10, 6, 0.5f, 0.5f) };
		background.spritesGround = new[] { new Sprite("ground1", 10, 1, 0.5f, 0.5f), new Sprite("ground2", 10, 1, 0.5f, 0.5f) };

		/* The hero, its axe stacked from the hand up */
		GameObject heroObject = Part("hero", null, 0, 0, 0, GROUND);
		Character hero = scene.hero = heroObject.AddComponent<Character>();
		Box(heroObject, 1, 1.5f, 0, true);
		hero.body = Part("body", heroObject, 1, 1.5f, 0, 0);
		hero.axe = Part("axe", heroObject, 0, 0, 0.6f, 0.7f);
		hero.handle = Part("handle", hero.axe, 0.2f, 0.4f, 0, 0);
		hero.stick = Part("stick", hero.axe, 0.1f, 0.05f, 0, 0.4f);
		hero.blade = Part("blade", hero.axe, 0.5f, 0.4f, 0, 0.45f);
		Box(hero.blade, 0.5f, 0.4f, 0, false);
		hero.halo = Part("halo", hero.axe, 1, 1, 0, 0);
		hero.halo.transform.localScale = Vector3.zero;
		Animation clips = Clips(heroObject, "CharacterWalk", "CharacterWait", "CharacterAxeFall", "CharacterAxeUp", "CharacterAfraid", "CharacterDead");
		clips.GetClip("CharacterAxeFall").SetCurve("axe", typeof(Transform), "localEulerAngles.z", AnimationCurve.Linear(0, 0, 0.5f, -90));
		clips.GetClip("CharacterAxeUp").SetCurve("axe", typeof(Transform), "localEulerAngles.z", AnimationCurve.Linear(0, -90, 0.5f, 0));
		hero.gravePrefab = Part("grave", null, 0.8f, 1, 0, GROUND);
		hero.gravePrefab.prefab = true;
		camera.AddComponent<CameraSmooth>().character = hero;

		/* The menu's panels, each under its parent with the clips that it plays */
		MenuController menu = scene.menu = new GameObject("menu").AddComponent<MenuController>();
		string[] panels = {
			"mainMenuPanel", "mainMenuPanel/mainMenuLogo LogoEnter LogoExit", "mainMenuPanel/mainMenuHeader HeaderShow HeaderHide",
			"mainMenuPanel/mainMenuText TapPlay TapPlayExit", "tutorialPanel Tutorial", "gameHeader HeaderGameShow HeaderGameHide",
			"replayPanel", "replayPanel/replayHeader HeaderShow HeaderHide", "replayPanel/replayContentPanel ReplayPanelEnter ReplayPanelExit",
			"panelInfo", "panelInfo/panelContentInfo InfoEnter InfoExit"
		};
		foreach (string line in panels) {
			string[] words = line.Split(' ');
			string[] path = words[0].Split('/');
			GameObject panel = Part(path.Last(), path.Length > 1 ? Panel(menu, path[0]) : null, 0, 0, 0, 0);
			Clips(panel, words.Skip(1).ToArray());
			typeof(MenuController).GetField(path.Last()).SetValue(menu, panel);
		}
		menu.replayScoreText = Part("replayScoreText", menu.replayContentPanel, 0, 0, 0, 0).AddComponent<Text>();
		menu.replayHiScoreText = Part("replayHiScoreText", menu.replayContentPanel, 0, 0, 0, 0).AddComponent<Text>();
		menu.buttonsSound = new[] { menu.mainMenuPanel, menu.replayPanel }.Select(panel => {
			GameObject button = Part("buttonSound", panel, 0, 0, 0, 0);
			button.AddComponent<Image>();
			return button.AddComponent<Button>();
		}).ToArray();
		menu.imageSoundOn = new Sprite("soundOn", 1, 1, 0.5f, 0.5f);
		menu.imageSoundOff = new Sprite("soundOff", 1, 1, 0.5f, 0.5f);
		menu.googleAnalytics = menu.gameObject.AddComponent<GoogleAnalyticsV3>();

		/* The game, shown by the menu, and its foes */
		GameObject gameObject = new GameObject("game");
		gameObject.SetActive(false);
		Game game = scene.game = menu.game = gameObject.AddComponent<Game>();
		game.character = hero;
		game.scoreText = Part("scoreText", menu.gameHeader, 0, 0, 0, 0).AddComponent<Text>();
		game.enemyPrefabs = new Enemy[2];
		for (int i = 0; i < game.enemyPrefabs.Length; i++) {
			GameObject foe = Part("foe" + (i + 1), null, 0, 0, 0, GROUND);
			foe.prefab = true;
			Enemy enemy = game.enemyPrefabs[i] = foe.AddComponent<Enemy>();
			enemy.leftMarginPercent = 0.5f;
			enemy.body = Part("body", foe, 1, 1.2f + 0.4f * i, 0, 0);
			enemy.particleEmitter = Part("particles", foe, 0, 0, 0, 1).AddComponent<ParticleSystem>();
			// The blade meets the tall collider before its fall ends; the killer reaches further left.
			Box(foe, 1, 2.5f, 0, true);
			Box(foe, 1.6f, 1, -0.3f, false);
			clips = Clips(foe, "EnemyWalk", "EnemyWait", "EnemyDeath", "EnemyDissapear");
			enemy.animationWalk = clips.GetClip("EnemyWalk");
			enemy.animationWait = clips.GetClip("EnemyWait");
			enemy.animationDeath = clips.GetClip("EnemyDeath");
			enemy.animationDissapear = clips.GetClip("EnemyDissapear");
			enemy.gravePrefab = Part("grave", null, 0.8f, 1, 0, GROUND);
			enemy.gravePrefab.prefab = true;
		}

		scene.buttons = new Dictionary<string, Action> {
			{ "tap", menu.OnClickPlay }, { "replay", menu.OnClickReplay }, { "info", menu.OnClickInfo },
			{ "hideinfo", menu.OnClickHideInfo }, { "ranking", menu.OnClickRanking }, { "sound", menu.OnClickSound }
		};
		Engine.Frame(FRAME);
		return scene;
	}

	/// <summary>
	/// Makes an object under a parent, with a blank sprite whose pivot is at its bottom centre.
	/// </summary>
	private static GameObject Part (string name, GameObject parent, float width, float height, float x, float y) {
		GameObject part = new GameObject(name);
		part.transform.parent = parent == null ? null : parent.transform;
		part.transform.localPosition = new Vector3(x, y);
		part.AddComponent<SpriteRenderer>().sprite = new Sprite(name, width, height, 0.5f, 0);
		return part;
	}

	/// <summary>
	/// Gets a panel of the menu by name.
	/// </summary>
	private static GameObject Panel (MenuController menu, string name) {
		return (GameObject)typeof(MenuController).GetField(name).GetValue(menu);
	}

	/// <summary>
	/// Adds a box collider standing on the object's pivot.
	/// </summary>
	private static void Box (GameObject go, float width, float height, float x, bool enabled) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector3(width, height);
		box.offset = new Vector3(x, height / 2);
		box.enabled = enabled;
	}

	/// <summary>
	/// Adds an animation with clips of half a second; the first is the default.
	/// </summary>
	private static Animation Clips (GameObject go, params string[] names) {
		Animation animation = go.AddComponent<Animation>();
		foreach (string name in names) {
			animation.AddClip(new AnimationClip { name = name, length = 0.5f }, name);
		}
		animation.clip = animation.GetClip(names.FirstOrDefault() ?? "");
		return animation;
	}

	/// <summary>
	/// Makes three tiles side by side, ten units wide.
	/// </summary>
	private static List<GameObject> Tiles (string name) {
		return Enumerable.Range(0, 3).Select(i => {
			GameObject tile = new GameObject(name);
			tile.transform.position = new Vector3(10 * i, 0);
			tile.AddComponent<SpriteRenderer>();
			return tile;
		}).ToList();
	}

	/// <summary>
	/// The foe that came last.
	/// </summary>
	public Enemy Foe () {
		return UnityEngine.Object.FindObjectsOfType<Enemy>().LastOrDefault();
	}

	/// <summary>
	/// How far the blade's tip stands from the axe's pivot.
	/// </summary>
	public float Reach () {
		Vector3 tip = hero.blade.transform.TransformPoint(new Vector3(0, ((SpriteRenderer)hero.blade.renderer).sprite.size.y));
		Vector3 reach = tip - hero.axe.transform.position;
		return (float)Math.Sqrt(reach.x * reach.x + reach.y * reach.y);
	}

	/// <summary>
	/// How far the foe stands ahead of the axe's pivot.
	/// </summary>
	public float Ahead () {
		return Foe().transform.position.x - hero.axe.transform.position.x;
	}

	/// <summary>
	/// Plays frames for some seconds.
	/// </summary>
	public void Wait (float seconds) {
		for (int frames = (int)Math.Round(seconds / FRAME); frames > 0; frames--) {
			Engine.Frame(FRAME);
		}
	}

	/// <summary>
	/// Plays one command and tells what the screen then shows.
	/// </summary>
	public string Command (string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float seconds;
		if (words.Length == 1 && buttons.ContainsKey(words[0])) {
			buttons[words[0]]();
		} else if (words.Length == 2 && (words[0] == "hold" || words[0] == "wait") && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			if (words[0] == "hold") {
				game.TouchDown();
			}
			Wait(seconds);
			if (words[0] == "hold") {
				game.TouchUp();
			}
		} else {
			return "usage: tap | hold S | wait S | replay | info | hideinfo | ranking | sound (S in seconds)";
		}
		return Shows();
	}

	/// <summary>
	/// What the screen shows: panels, score, replay texts, sound button, and where things stand.
	/// </summary>
	public string Shows () {
		string panels = string.Join(" ", typeof(MenuController).GetFields().Where(field => field.GetValue(menu) is GameObject panel && panel.activeInHierarchy).Select(field => field.Name));
		string replay = menu.replayContentPanel.activeInHierarchy ? " | replay " + menu.replayScoreText.text + ", " + menu.replayHiScoreText.text : "";
		Enemy enemy = Foe();
		string foe = enemy == null ? "-" : FormattableString.Invariant($"{enemy.transform.position.x:0.00} ({Ahead():0.00} ahead of the axe)");
		return FormattableString.Invariant($"[{panels}] score {game.scoreText.text}{replay} | sound {menu.buttonsSound[0].image.sprite.name} | camera {Camera.main.transform.position.x:0.00} hero {hero.transform.position.x:0.00} foe {foe} axe reach {Reach():0.00}");
	}

	/// <summary>
	/// Builds the scene, then plays a command a line from standard input until it ends.
	/// </summary>
	public static void Main () {
		Scene scene = Build();
		Console.WriteLine(scene.Shows());
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine()) {
			Console.WriteLine(scene.Command(line));
		}
	}
}
