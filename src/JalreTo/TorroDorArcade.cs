using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// The arcade's flow: start screen, shop, gameplay and lost states, the round's score, and what
	/// the games' events change in the save.
	/// </summary>
	public class TorroDorArcade : MonoBehaviour
	{
		public enum State { NONE, START_SCREEN, SHOP_SCREEN, GAMEPLAY_SCREEN, LOST_SCREEN }

		[System.Serializable]
		public class Configuration
		{
			public float characterHeight = 100;
			public int characterTier2Start = 250;
			public int characterTier3Start = 1000;
			public Texture gameLogoTexture;
			public bool replaceDailyWithRoulette;
		}

		public static TorroDorArcade instance;

		public TorroDorArcadeGame game;
		public Configuration configuration = new Configuration();
		public ArcadeScreen startScreen, shopScreen, gameplayScreen;

		public State state { get; private set; }
		int score;
		bool started;

		void Awake()
		{
			instance = this;
		}

		void Start()
		{
			TorroDorArcadeGame.games.RemoveAll(g => !g);
			foreach (TorroDorArcadeGame g in TorroDorArcadeGame.games)
			{
				g.eventResetReady.AddListener(() => setState(State.START_SCREEN));
				g.eventFinish.AddListener(onFinish);
				g.eventTakeScreenshot.AddListener(() => Debug.Log("[screenshot]"));
				g.eventAddScore.AddListener(points => score += points);
				g.eventAddCoins.AddListener(SaveGameSystem.instance.addCoins);
				g.eventSetCurrentGamemode.AddListener(id => onSetCurrentGamemode(id, false));
				g.eventUsePowerup.AddListener((powerup, count) => SaveGameSystem.instance.addPowerups(powerup, -count));
			}
		}

		void Update()
		{
			// The first reset waits until every Start has run; the saved game mode is shown first.
			if (started) return;
			started = true;
			foreach (ArcadeScreen s in new[] { startScreen, shopScreen, gameplayScreen }) s.hide();
			game.OnChanged();
			resetGame();
		}

		/// <summary>
		/// Resets the game with the current character; its eventResetReady brings the start screen.
		/// </summary>
		public void resetGame()
		{
			score = 0;
			game.reset(getCurrentCharacter());
		}

		void onFinish()
		{
			SaveGameSystem.instance.addGamePlayed(score);
			setState(State.LOST_SCREEN);
			resetGame();
		}

		public void setState(State newState)
		{
			State oldState = state;
			state = newState;
			screenOf(oldState)?.hide();
			screenOf(newState)?.show(oldState);
			if (newState == State.GAMEPLAY_SCREEN) game.play();
		}

		ArcadeScreen screenOf(State s)
		{
			if (s == State.START_SCREEN) return startScreen;
			if (s == State.SHOP_SCREEN) return shopScreen;
			if (s == State.GAMEPLAY_SCREEN) return gameplayScreen;
			return null;
		}

		public int getScore()
		{
			return score;
		}

		public int getCurrentGameMode()
		{
			return SaveGameSystem.instance.getCurrentGameMode();
		}

		/// <summary>
		/// Saves the mode. From the start screen's button the game also goes to that mode.
		/// </summary>
		public void onSetCurrentGamemode(int id, bool fromButton)
		{
			SaveGameSystem.instance.setCurrentGameMode(id);
			SaveGameSystem.instance.eventGameModeChanged.Invoke(id);
			if (fromButton)
			{
				game.OnChanged();
				resetGame();
			}
		}

		public Character getCurrentCharacter()
		{
			return CharacterManager.instance.getCharacter(SaveGameSystem.instance.getCurrentCharacter());
		}
	}
}
