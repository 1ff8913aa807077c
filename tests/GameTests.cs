using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test a job, each played on a fresh scene of the example through its commands.
/// </summary>
public class GameTests {

	/// <summary>
	/// The lines the stand-ins write.
	/// </summary>
	private StringWriter output = new StringWriter();

	/// <summary>
	/// The scene.
	/// </summary>
	private Scene scene;

	/// <summary>
	/// Starts the game on a new device.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll();
		Console.SetOut(output);
		scene = Scene.Build();
	}

	/// <summary>
	/// Plays the commands and gives the last screen.
	/// </summary>
	private string Run (params string[] commands) {
		string shown = "";
		foreach (string command in commands) {
			shown = scene.Command(command);
		}
		return shown;
	}

	/// <summary>
	/// Leaves the menu through the tutorial and waits until the foe stands.
	/// </summary>
	private void Play () {
		Run("wait 1", "tap", "wait 1", "tap", "wait 9");
	}

	/// <summary>
	/// Holds until the blade's tip stands as far from the axe as the foe, drops it, and waits for the next foe.
	/// </summary>
	private void Hit () {
		scene.game.TouchDown();
		for (int frame = 0; frame < 600 && scene.Reach() < scene.Ahead(); frame++) {
			scene.Wait(Scene.FRAME);
		}
		scene.game.TouchUp();
		Run("wait 10");
	}

	/// <summary>
	/// Plays a game of one hit and a short miss, up to the replay screen.
	/// </summary>
	private void Lose () {
		Play();
		Hit();
		Run("hold 0", "wait 8");
	}

	/// <summary>
	/// The graves in the scene.
	/// </summary>
	private Transform[] Graves () {
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "grave(Clone)").ToArray();
	}

	/// <summary>
	/// Start: the logo enters, then the header and tap text; music, analytics and sign-in.
	/// </summary>
	[Fact]
	public void StartShowsTheLogoThenTheHeaderAndPlaysTheMusic () {
		Assert.True(scene.menu.mainMenuLogo.activeInHierarchy);
		Assert.False(scene.menu.mainMenuHeader.activeInHierarchy);
		Run("wait 1");
		Assert.True(scene.menu.mainMenuHeader.activeInHierarchy && scene.menu.mainMenuText.activeInHierarchy);
		Assert.Contains("sound: mainMusic plays", output.ToString());
		Assert.Contains("analytics: screen Game", output.ToString());
		Assert.Contains("ranking: signed in", output.ToString());
	}

	/// <summary>
	/// A line that is no command gets the usage, not a crash.
	/// </summary>
	[Fact]
	public void AnUnknownCommandIsAnsweredWithTheUsage () {
		Assert.StartsWith("usage:", scene.Command("jump 3"));
		Assert.StartsWith("usage:", scene.Command("wait soon"));
	}

	/// <summary>
	/// Play: the tutorial shows on the first start only.
	/// </summary>
	[Fact]
	public void TapShowsTheTutorialTheFirstTimeOnly () {
		Run("wait 1", "tap", "wait 1");
		Assert.True(scene.menu.tutorialPanel.activeInHierarchy);
		Assert.False(scene.game.gameObject.activeInHierarchy);
		Run("tap");
		Assert.False(scene.menu.tutorialPanel.activeInHierarchy);
		Assert.True(scene.game.gameObject.activeInHierarchy);
		scene = Scene.Build();
		Run("wait 1", "tap", "wait 1");
		Assert.False(scene.menu.tutorialPanel.activeInHierarchy);
		Assert.True(scene.game.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// A round: both walk in; holding grows the axe and halo up to the cap; releasing drops it.
	/// </summary>
	[Fact]
	public void HoldingGrowsTheAxeAndHaloUpToTheCapAndReleasingDropsIt () {
		Play();
		Assert.Equal(-2.5f, scene.hero.transform.position.x, 3);
		float foeX = scene.Foe().transform.position.x;
		Assert.InRange(foeX, 0f, 4f);
		scene.game.TouchDown();
		scene.Wait(1);
		Assert.Equal(0.85f + 2.5f, scene.Reach(), 1);
		Assert.InRange(scene.hero.halo.renderer.bounds.max.y, scene.hero.blade.renderer.bounds.max.y, scene.hero.blade.renderer.bounds.max.y + 0.02f);
		scene.Wait(5);
		Assert.Equal(8.8f, scene.Reach(), 3);
		scene.game.TouchUp();
		scene.Wait(0.6f);
		Assert.Equal(-90f, scene.hero.axe.transform.localEulerAngles.z);
		Assert.Equal(foeX, scene.Foe().transform.position.x);
	}

	/// <summary>
	/// A hit: the foe dies, the score rises, the hero walks past the grave, a new foe comes.
	/// </summary>
	[Fact]
	public void AHitKillsTheFoeScoresAndTheHeroWalksOnToANewFoe () {
		Play();
		Enemy foe = scene.Foe();
		Hit();
		Assert.True(foe.particleEmitter.isPlaying);
		Assert.Contains("sound: enemyDeathEffect plays", output.ToString());
		Assert.Equal("1", scene.game.scoreText.text);
		Assert.True(scene.hero.transform.position.x > Graves().Single().position.x);
		Assert.True(Camera.main.transform.position.x > 0);
		Assert.NotSame(foe, scene.Foe());
		Hit();
		Assert.Equal("2", scene.game.scoreText.text);
	}

	/// <summary>
	/// A miss, short or long: the foe kills the hero and the game ends.
	/// </summary>
	[Theory]
	[InlineData("hold 0")]
	[InlineData("hold 10")]
	public void AShortOrLongMissLetsTheFoeKillTheHero (string hold) {
		Play();
		Run(hold, "wait 8");
		Assert.Contains("sound: oopsEffect plays", output.ToString());
		Assert.Contains("sound: helpEffect plays", output.ToString());
		Assert.Contains("sound: deathEffect plays", output.ToString());
		Assert.Single(Graves());
		Assert.True(scene.menu.replayPanel.activeInHierarchy);
	}

	/// <summary>
	/// The foe walks in only once the raise clip has ended, whatever its length beside the fall clip's.
	/// </summary>
	[Fact]
	public void TheFoeWaitsForTheAxeToBeRaised () {
		scene.hero.animation.GetClip("CharacterAxeUp").length = 2;
		Play();
		Run("hold 0", "wait 1.5");
		Assert.DoesNotContain("sound: helpEffect plays", output.ToString());
		Run("wait 1.5");
		Assert.Contains("sound: helpEffect plays", output.ToString());
	}

	/// <summary>
	/// Game over: the score goes to the ranking and the replay screen shows it and the best.
	/// </summary>
	[Fact]
	public void GameOverSendsTheScoreAndShowsItWithTheBest () {
		AppData.record = 5;
		Lose();
		Assert.Contains("ranking: score 1 sent", output.ToString());
		Assert.Contains("sound: mainMusic stops", output.ToString());
		Assert.Contains("sound: gameOverEffect plays", output.ToString());
		Assert.Equal("1", scene.menu.replayScoreText.text);
		Assert.Equal("BEST 5", scene.menu.replayHiScoreText.text);
	}

	/// <summary>
	/// Replay: the old foe goes, the game starts over, every third replay shows an ad.
	/// </summary>
	[Fact]
	public void ReplayStartsAgainAndEveryThirdShowsAnInterstitial () {
		Lose();
		int shown = AdMobWrapper.interstitialsShown;
		for (int replay = 1; replay <= 3; replay++) {
			Enemy foe = scene.Foe();
			Run("replay", "wait 1.5");
			Assert.DoesNotContain(foe, UnityEngine.Object.FindObjectsOfType<Enemy>());
			Assert.Equal("0", scene.game.scoreText.text);
			Assert.InRange(scene.hero.transform.position.x - Camera.main.transform.position.x, -8f, -3f);
			Assert.Equal(replay == 3 ? shown + 1 : shown, AdMobWrapper.interstitialsShown);
			Run("wait 9", "hold 0", "wait 8");
		}
		Assert.Equal(4, output.ToString().Split("sound: mainMusic plays").Length - 1);
	}

	/// <summary>
	/// Info: opens from the menu and the replay screen and returns there.
	/// </summary>
	[Fact]
	public void InfoOpensFromTheMenuAndTheReplayScreenAndReturnsThere () {
		Run("wait 1", "info");
		Assert.True(scene.menu.panelInfo.activeInHierarchy);
		Run("hideinfo", "wait 1");
		Assert.False(scene.menu.panelInfo.activeInHierarchy);
		Assert.True(scene.menu.mainMenuHeader.activeInHierarchy);
		Run("tap", "wait 1", "tap", "wait 9", "hold 0", "wait 8", "info");
		Assert.False(scene.menu.replayPanel.activeInHierarchy);
		Run("hideinfo", "wait 1.5");
		Assert.False(scene.menu.panelInfo.activeInHierarchy);
		Assert.True(scene.menu.replayContentPanel.activeInHierarchy);
		Run("replay", "wait 1");
		Assert.False(scene.menu.replayPanel.activeInHierarchy);
	}

	/// <summary>
	/// Ranking: the board shows the last score.
	/// </summary>
	[Fact]
	public void RankingShowsTheBoardWithTheLastScore () {
		Lose();
		Run("ranking");
		Assert.Contains(", yours 1", output.ToString());
	}

	/// <summary>
	/// Sound: the button mutes every sound, also after a start, shows it, and unmutes.
	/// </summary>
	[Fact]
	public void SoundButtonShowsTheStateAndMutesEverySoundAcrossAStart () {
		Assert.Equal("soundOn", scene.menu.buttonsSound[1].image.sprite.name);
		Run("sound");
		Assert.Equal("soundOff", scene.menu.buttonsSound[1].image.sprite.name);
		scene = Scene.Build();
		Assert.Equal("soundOff", scene.menu.buttonsSound[0].image.sprite.name);
		output.GetStringBuilder().Clear();
		Play();
		Assert.DoesNotContain("sound:", output.ToString());
		Run("sound", "hold 0.2");
		Assert.Equal("soundOn", scene.menu.buttonsSound[0].image.sprite.name);
		Assert.Contains("sound: axeGrow plays", output.ToString());
	}

	/// <summary>
	/// Background: the sky drifts back and a tile that leaves on the left goes to the right end.
	/// </summary>
	[Fact]
	public void BackgroundDriftsBackAndRecyclesTilesAsTheCameraMoves () {
		SceneController background = UnityEngine.Object.FindObjectsOfType<SceneController>().Single();
		GameObject first = background.grounds[0];
		Assert.Contains(first.GetComponent<SpriteRenderer>().sprite, background.spritesGround);
		Play();
		for (int hit = 0; hit < 5 && Camera.main.transform.position.x < 10; hit++) {
			Hit();
		}
		Assert.Equal(10 + 0.8f * Camera.main.transform.position.x, background.skys[1].transform.position.x, 2);
		Assert.Equal(30f, first.transform.position.x);
		Assert.Contains(first.GetComponent<SpriteRenderer>().sprite, background.spritesGround);
	}

	/// <summary>
	/// The record keeps the last score apart, and the best only rises.
	/// </summary>
	[Fact]
	public void RecordKeepsTheLastScoreApartAndTheBestOnlyRises () {
		AppData.record = 3;
		AppData.record = 1;
		Assert.Equal(1, AppData.lastScore);
		Assert.Equal(3, AppData.record);
	}
}
