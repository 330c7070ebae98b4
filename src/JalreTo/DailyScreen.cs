/*
 * Pays the daily coin reward, saves the Unix second when the next one opens, and shows the reward
 * pop-up; DailyButton reads that saved second back as a countdown.
 */
using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// The daily reward: coins, then a wait until the next one.
	/// </summary>
	public class DailyScreen : MonoBehaviour
	{
		public static DailyScreen instance;

		public int coins = 50;
		public int waitSeconds = 24 * 60 * 60;

		void Awake()
		{
			instance = this;
		}

		public void claim()
		{
			SaveGameSystem.instance.addCoins(coins);
			SaveGameSystem.instance.setNextDaily(DailyButton.now() + waitSeconds);
			// Must run first: it makes the reward pop-up current, which the next line reads and
			// labels.
			PopupManager.instance.showPopup<Popup_Reward_Custom>();
			((Popup_Reward_Custom)PopupManager.instance.getCurrentPopup()).rewardLabel.text = "+" + coins;
		}
	}

	public static class DailyButton
	{
		internal static int now()
		{
			return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public static int getSecondsUntilReward()
		{
			// Clamped at 0, so a passed or unset time means ready: next 1000 with now 1600 gives
			// 0.
			return System.Math.Max(0, SaveGameSystem.instance.getNextDaily() - now());
		}
	}
}
