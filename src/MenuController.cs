using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu controller.
/// </summary>
public class MenuController : MonoBehaviour {
	
	/// <summary>
	/// The state.
	/// </summary>
	private enum STATE {
		ENTER_MAIN_MENU, TUTORIAL, MAIN_MENU, EXIT_MAIN_MENU, GAME, ENTER_REPLAY, REPLAY, EXIT_REPLAY, INFO
	}
	/// <summary>
	/// The state.
	/// </summary>
	private STATE state {
		get { return _state; }
		set {
			// previousState is saved on every set so INFO can return to where it was opened from.
			previousState = _state;
			ChangeState(value); }
	}
	/// <summary>
	/// The state.
	/// </summary>
	private STATE _state;
	/// <summary>
	/// The state.
	/// </summary>
	private STATE previousState;
	
	/// <summary>
	/// The main menu panel.
	/// </summary>
	public GameObject mainMenuPanel;
	/// <summary>
	/// The main menu logo.
	/// </summary>
	public GameObject mainMenuLogo;
	/// <summary>
	/// The main menu header.
	/// </summary>
	public GameObject mainMenuHeader;
	/// <summary>
	/// The main menu text.
	/// </summary>
	public GameObject mainMenuText;

	/// <summary>
	/// The tutorial panel.
	/// </summary>
	public GameObject tutorialPanel;

	/// <summary>
	/// The game header.
	/// </summary>
	public GameObject gameHeader;

	/// <summary>
	/// The game.
	/// </summary>
	public Game game;

	/// <summary>
	/// The replay panel.
	/// </summary>
	public GameObject replayPanel;
	/// <summary>
	/// The replay header.
	/// </summary>
	public GameObject replayHeader;
	/// <summary>
	/// The replay content panel.
	/// </summary>
	public GameObject replayContentPanel;

	/// <summary>
	/// The replay score text.
	/// </summary>
	public Text replayScoreText;
	/// <summary>
	/// The replay high score text.
	/// </summary>
	public Text replayHiScoreText;

	/// <summary>
	/// The panel info.
	/// </summary>
	public GameObject panelInfo;
	/// <summary>
	/// The panel content info.
	/// </summary>
	public GameObject panelContentInfo;

	/// <summary>
	/// The button sound.
	/// </summary>
	public Button[] buttonsSound;
	/// <summary>
	/// The image of button sound.
	/// </summary>
	public Sprite imageSoundOn;
	/// <summary>
	/// The image of button no sound.
	/// </summary>
	public Sprite imageSoundOff;

	/// <summary>
	/// The google analytics.
	/// </summary>
	public GoogleAnalyticsV3 googleAnalytics;

	// Use this for initialization
	void Start () {
		googleAnalytics.LogScreen(Application.loadedLevelName);
		
		/* Start music */
		AudioController.PlayMainMusic ();
	
		/* Init the flag button sound */
		UpdateButtonsSound ();

		/* Disable panels*/
		mainMenuPanel.SetActive(false);
		// All panels start hidden; ENTER_MAIN_MENU then shows only the panel and the logo.
		mainMenuLogo.SetActive(false);
		mainMenuHeader.SetActive(false);
		mainMenuText.SetActive(false);
		tutorialPanel.SetActive(false);
		gameHeader.SetActive(false);
		game.gameObject.SetActive(false);
		replayPanel.SetActive (false);
		replayHeader.SetActive (false);
		replayContentPanel.SetActive (false);
		panelInfo.SetActive (false);
		
		state = STATE.ENTER_MAIN_MENU;

		RankingWrapper.Init ();
		RankingWrapper.MakeLogin ();
	}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
		case STATE.GAME:
			if (game.IsGameOver()) {
				// GAME is left on the first frame IsGameOver holds, so the record is sent once per
				// game.
				RankingWrapper.SendRecord(AppData.lastScore);

				AudioController.StopMainMusic();
				AudioController.PlayGameOverEffect();
				state = STATE.ENTER_REPLAY;
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Changes the state.
	/// </summary>
	/// <param name="newState">New state.</param>
	private void ChangeState(STATE newState) {
		_state = newState;
		switch (state) {
		case STATE.ENTER_MAIN_MENU:
			mainMenuPanel.SetActive(true);
			mainMenuLogo.SetActive(true);
			
			mainMenuLogo.animation.Play("LogoEnter");
			float animationWaitTime = mainMenuLogo.animation.GetClip("LogoEnter").length;
			
			// The header and tap text wait for the logo clip to end before they appear.
			Invoke("OnFinishEnterLogoAnimation", animationWaitTime);
			break;
		case STATE.EXIT_MAIN_MENU:
			mainMenuLogo.animation.Play("LogoExit");
			mainMenuHeader.animation.Play("HeaderHide");
			mainMenuText.animation.Play("TapPlayExit");
			
			animationWaitTime = mainMenuLogo.animation.GetClip("LogoExit").length;
			
			// Only the logo clip length is waited for; the header and text clips are assumed to
			// end no later.
			Invoke("OnFinishExitLogoAnimation", animationWaitTime);
			break;
		case STATE.TUTORIAL:
			tutorialPanel.SetActive(true);
			tutorialPanel.animation.Play();
			break;
		case STATE.GAME:
			tutorialPanel.SetActive(false);
			game.gameObject.SetActive(true);
			gameHeader.SetActive(true);
			gameHeader.animation.Play("HeaderGameShow");
			break;
		case STATE.ENTER_REPLAY:
			replayHiScoreText.text = string.Format(Localization.Localize("HI_SCORE"), AppData.record);
			replayScoreText.text = "" + AppData.lastScore;

			replayPanel.SetActive (true);
			replayHeader.SetActive (true);
			replayContentPanel.SetActive (true);
			replayHeader.animation.Play ("HeaderShow");
			replayContentPanel.animation.Play ("ReplayPanelEnter");
			gameHeader.animation.Play("HeaderGameHide");

			animationWaitTime = replayContentPanel.animation.GetClip("ReplayPanelEnter").length;

			Invoke("OnFinishReplayPanelEnter", animationWaitTime);
			break;
		case STATE.REPLAY:
			replayPanel.SetActive (true);
			break;
		case STATE.EXIT_REPLAY:
			replayHeader.animation.Play ("HeaderHide");
			replayContentPanel.animation.Play ("ReplayPanelExit");

			animationWaitTime = replayContentPanel.animation.GetClip("ReplayPanelExit").length;

			Invoke("OnFinishReplayPanelExit", animationWaitTime);
			break;
		case STATE.INFO:
			replayPanel.SetActive (false);
			panelInfo.SetActive (true);
			panelContentInfo.animation.Play ("InfoEnter");
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Raises the finish enter logo animation event.
	/// </summary>
	public void OnFinishEnterLogoAnimation() {
		mainMenuHeader.SetActive(true);
		mainMenuHeader.animation.Play("HeaderShow");
		mainMenuText.SetActive(true);
		mainMenuText.animation.Play("TapPlay");
		state = STATE.MAIN_MENU;
	}

	/// <summary>
	/// Raises the finish exit logo animation event.
	/// </summary>
	public void OnFinishExitLogoAnimation() {
		mainMenuPanel.SetActive(false);
		// The tutorial flag is cleared before it is shown, so it appears at most once.
		if (AppData.showTutorial) {
			AppData.showTutorial = false;
			state = STATE.TUTORIAL;
		} else {
			state = STATE.GAME;
		}
	}

	/// <summary>
	/// Raises the finish replay panel enter event.
	/// </summary>
	public void OnFinishReplayPanelEnter() {
		state = STATE.REPLAY;
	}

	/// <summary>
	/// Raises the finish replay panel exit event.
	/// </summary>
	public void OnFinishReplayPanelExit() {
		replayPanel.SetActive (false);
		// OnRetry resets the game while the replay panel is hidden and before GAME is entered
		// again.
		game.OnRetry ();
		state = STATE.GAME;
		AudioController.PlayMainMusic ();
	}
	
	/// <summary>
	/// Raises the finish info exit event.
	/// </summary>
	public void OnFinishInfolExit() {
		panelInfo.SetActive (false);
		// Coming back from info to REPLAY re-enters ENTER_REPLAY, which plays the panel entry
		// again and shows it.
		if (previousState == STATE.REPLAY) {
			previousState = STATE.ENTER_REPLAY;
		}
		// This assignment also overwrites previousState with INFO.
		state = previousState;
	}

	/// <summary>
	/// Raises the click play event.
	/// </summary>
	public void OnClickPlay () {
		// Play taps count only in these two states; others are ignored, so repeat taps during an
		// animation do nothing.
		if (state == STATE.MAIN_MENU) {
			state = STATE.EXIT_MAIN_MENU;
		} else if (state == STATE.TUTORIAL) {
			state = STATE.GAME;
		}
	}

	/// <summary>
	/// Raises the click ranking event.
	/// </summary>
	public void OnClickRanking () {
		RankingWrapper.ShowRanking (AppData.lastScore);
	}
	
	/// <summary>
	/// Raises the click info event.
	/// </summary>
	public void OnClickInfo() {
		state = STATE.INFO;
	}
	
	/// <summary>
	/// Raises the click hide info event.
	/// </summary>
	public void OnClickHideInfo () {
		panelContentInfo.animation.Play ("InfoExit");
		
		float animationTime = panelContentInfo.animation.GetClip("InfoExit").length;
		
		Invoke ("OnFinishInfolExit", animationTime);
	}
	
	/// <summary>
	/// Raises the click replay event.
	/// </summary>
	public void OnClickReplay() {
		if (state == STATE.REPLAY) {
			state = STATE.EXIT_REPLAY;
		}
	}
	
	/// <summary>
	/// Raises the click sound event.
	/// </summary>
	public void  OnClickSound () {
		AudioController.Mute (!AudioController.IsMuteMusic());
		UpdateButtonsSound ();
	}
	
	/// <summary>
	/// Updates the buttons sound.
	/// </summary>
	public void UpdateButtonsSound() {
		if (AudioController.IsMuteMusic()) {
			foreach (Button button in buttonsSound) {
				button.image.sprite = imageSoundOff;
			}
		} else {
			foreach (Button button in buttonsSound) {
				button.image.sprite = imageSoundOn;
			}
		}
		
	}
}
