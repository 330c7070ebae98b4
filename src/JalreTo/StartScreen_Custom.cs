/*
 * Drives the title screen. It sizes the game logo, shows or hides the roulette and starter pack
 * buttons by games played, and maps Escape to quit and Space to play. It also passes tutorial
 * progress on to its sprites and buttons. Start subscribes to game mode, tutorial and popup
 * events, then deactivates the screen until onShow turns it back on. OnTutorialStep arms
 * setNextTutorialStep for a tutorial tap, and onDaily uses it up to advance the tutorial.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

namespace JalreTo
{
	public class StartScreen_Custom : IStartScreen
	{
		private RouletteButton rouletteButton;
		private StarterPackButton_Custom starterPackButton;
		public PowerUps_UI_Manager powerupsManager;

		/// <summary>
		/// Set at the RICON step; the next onDaily call clears it and advances the tutorial.
		/// </summary>
		private bool setNextTutorialStep = false;

		public TutorialSprite[] tutorial_Sprites;

		public Animator gameModes_Animator;

		protected override void Awake()
		{
			base.Awake();
			// Both buttons are found by child name, so the screen needs children named
			// RouletteIcon and StarterPack.
			rouletteButton = transform.Find("RouletteIcon").GetComponentInChildren<RouletteButton>();
			starterPackButton = transform.Find("StarterPack").GetComponentInChildren<StarterPackButton_Custom>();
		}

		protected override void Start()
		{
			base.Start();
			SaveGameSystem.instance.eventGameModeChanged.AddListener(onGameModeChanged);
			Tutorial_Manager_Crystal.instance.eventOnTutorialStateChange.AddListener(OnTutorialStep);

			PopupManager.instance.eventPopupHide.AddListener(onPopupHide);
			UITexture logo = transform.Find("Center").Find("Logo").GetComponent<UITexture>();
			// Keeps the widget's designed width and scales the height by the same ratio: a
			// 400-wide widget with an 800 by 200 logo gets percentage 0.5 and height 100.
			float width = logo.width;
			logo.mainTexture = TorroDorArcade.instance.configuration.gameLogoTexture;
			logo.MakePixelPerfect();
			logo.width = (int)width;
			float percentage = width / TorroDorArcade.instance.configuration.gameLogoTexture.width;
			logo.height = (int)(TorroDorArcade.instance.configuration.gameLogoTexture.height * percentage);
			// Hidden after setup; onShow makes it active again.
			gameObject.SetActive(false);
		}

		// Update is called once per frame
		void Update()
		{
			// Escape quits and Space plays only when no popup and no interstitial is on screen.
			if (Input.GetKeyDown(KeyCode.Escape) && PopupManager.instance.getCurrentPopup() == null && !vg_interstitial.showing) Application.Quit();
			if (Input.GetKeyDown(KeyCode.Space) && PopupManager.instance.getCurrentPopup() == null && !vg_interstitial.showing) onPlay();
		}

		private void OnEnable()
		{
			gameModes_Animator.Play("gameModes_In", 0);

			// The slide-in tweens of the center block and the starter pack restart only when no
			// loading fade is running.
			if (!LoadingScreen.instance.doingFade)
			{
				transform.Find("Center").GetComponent<TweenPosition>().enabled = true;
				transform.Find("Center").GetComponent<TweenPosition>().ResetToBeginning();
				starterPackButton.transform.parent.GetComponent<TweenPosition>().enabled = true;
				starterPackButton.transform.parent.GetComponent<TweenPosition>().ResetToBeginning();
			}
		}

		protected override void onHide()
		{
			// Collapses the mode selector to zero scale before deactivating; OnEnable plays
			// gameModes_In on the next show.
			gameModes_Animator.transform.localScale = Vector3.zero;
			gameObject.SetActive(false);
		}

		protected override void onShow(TorroDorArcade.State oldState)
		{
			powerupsManager.OnShow();
			// The power-up offer is added only when coming back from the lost screen with a
			// rewarded video ready.
			if (oldState == TorroDorArcade.State.LOST_SCREEN && BriroVex.Ads.instance.isRewardedVideoAvailable()) powerupsManager.AddGameForPUOffer();

			int games = SaveGameSystem.instance.getGamesPlayed();

			// Before the first game the roulette stays hidden and no tutorial check runs.
			if (games == 0)
			{
				rouletteButton.setState(RouletteButton.State.INVISIBLE);
			}
			else
			{
				Tutorial_Manager_Crystal.instance.CheckForTutorial();
				rouletteButton.CheckNotification();
			}

			// The starter pack button appears only from the fifth game on, and only while
			// Arcade_Purchaser reports isDuringStarterPack.
			if (Arcade_Purchaser.instance.isDuringStarterPack() && games >= 5)
			{
				starterPackButton.setState(StarterPackButton_Custom.State.AVAILABLE);
				starterPackButton.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				starterPackButton.setState(StarterPackButton_Custom.State.INVISIBLE);
				starterPackButton.transform.parent.gameObject.SetActive(false);
			}

			gameObject.SetActive(true);
		}

		private void onPopupHide(Popup popup)
		{
			// Refreshes the power-up display after either of these two popup types closes.
			if (popup.GetType() == typeof(Popup_Reward_Custom) || popup.GetType() == typeof(PopUp_PUOffer_Custom))
			{
				powerupsManager.OnShow();
			}

			// In the tutorial, the reward's close ends the roulette steps (RCLOSE), and the offer's
			// close ends the shop steps (SSHOP, then SCLAIM, which saves the tutorial finished).
			Tutorial_Manager_Crystal tuto = Tutorial_Manager_Crystal.instance;
			if (popup is Popup_Reward_Custom && tuto.tutoState == Tutorial_Manager_Crystal.TutorialState.RCLOSE) tuto.NextStep();
			if (popup is PopUp_PUOffer_Custom && tuto.tutoState == Tutorial_Manager_Crystal.TutorialState.SSHOP)
			{
				tuto.NextStep();
				tuto.NextStep();
			}
		}

		private void OnTutorialStep(Tutorial_Manager_Crystal.TutorialState newState)
		{
			// Each sprite applies whatever depth offset it lists for the new state.
			foreach (TutorialSprite s in tutorial_Sprites)
			{
				s.ChangeDepth(newState);
			}

			if (newState == Tutorial_Manager_Crystal.TutorialState.SICON)
			{
				// Arms the power-ups manager's own setNextTutorialStep flag and shows the hand
				// after 0.45 seconds.
				powerupsManager.setNextTutorialStep = true;
				Tutorial_Manager_Crystal.instance.WaitAndActiveHand(0.45f);
			}

			if (newState == Tutorial_Manager_Crystal.TutorialState.RICON)
			{
				Tutorial_Manager_Crystal.instance.WaitAndActiveHand(0);
				setNextTutorialStep = true;
				// Shows the hand at once and makes the roulette available so that the tutorial tap
				// has a target.
				rouletteButton.setState(RouletteButton.State.AVAILABLE);
			}
		}

		public void onPlay()
		{
			startGame();
		}

		public void onDaily()
		{
			// While the daily wheel is not replaced by the roulette, taps are ignored until the
			// reward countdown reaches zero, except the tutorial's tap at RICON.
			if (!setNextTutorialStep && !TorroDorArcade.instance.configuration.replaceDailyWithRoulette && DailyButton.getSecondsUntilReward() > 0) return;

			// The armed tap advances the tutorial once, then the daily screen opens as usual.
			if (setNextTutorialStep)
			{
				setNextTutorialStep = false;
				Tutorial_Manager_Crystal.instance.NextStep();
			}

			openDaily();
		}

		public void onStarterPack()
		{
			PopupManager.instance.showPopup<IPopup_HalfPack>();
		}

		//Event callbacks

		private void onGameModeChanged(int gamemodeID)
		{
		}
	}
}
