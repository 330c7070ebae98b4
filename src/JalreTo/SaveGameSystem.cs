using UnityEngine;
using UnityEngine.Events;

namespace JalreTo
{
	/// <summary>
	/// The player's saved values, kept in PlayerPrefs.
	/// </summary>
	public class SaveGameSystem : MonoBehaviour
	{
		public static SaveGameSystem instance;

		public UnityEvent<int> eventGameModeChanged = new UnityEvent<int>();

		void Awake()
		{
			instance = this;
		}

		public int getPowerupCount(string powerup) { return PlayerPrefs.GetInt("powerup." + powerup, 0); }
		public void addPowerups(string powerup, int count) { PlayerPrefs.SetInt("powerup." + powerup, getPowerupCount(powerup) + count); }

		public int getCoins() { return PlayerPrefs.GetInt("coins", 0); }
		public void addCoins(int count) { PlayerPrefs.SetInt("coins", getCoins() + count); }

		public int getGamesPlayed() { return PlayerPrefs.GetInt("gamesPlayed", 0); }
		public int getBestScore() { return PlayerPrefs.GetInt("bestScore", 0); }

		/// <summary>
		/// Counts a finished game and keeps the best score.
		/// </summary>
		public void addGamePlayed(int score)
		{
			PlayerPrefs.SetInt("gamesPlayed", getGamesPlayed() + 1);
			if (score > getBestScore()) PlayerPrefs.SetInt("bestScore", score);
		}

		public int getCurrentGameMode() { return PlayerPrefs.GetInt("gameMode", 0); }
		public void setCurrentGameMode(int id) { PlayerPrefs.SetInt("gameMode", id); }

		public int getCurrentCharacter() { return PlayerPrefs.GetInt("character", 0); }
		public void setCurrentCharacter(int id) { PlayerPrefs.SetInt("character", id); }

		/// <summary>
		/// When the next daily reward may be claimed, in seconds since 1970 (0: now).
		/// </summary>
		public int getNextDaily() { return PlayerPrefs.GetInt("nextDaily", 0); }
		public void setNextDaily(int seconds) { PlayerPrefs.SetInt("nextDaily", seconds); }
	}
}
