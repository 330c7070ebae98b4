using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace JalreTo
{
	/// <summary>
	/// Base of every game the arcade runs. Each game is listed when it is made, so the arcade hears
	/// the events of all of them, even of one whose Awake never reaches this class.
	/// </summary>
	public abstract class TorroDorArcadeGame : MonoBehaviour
	{
		internal static readonly List<TorroDorArcadeGame> games = new List<TorroDorArcadeGame>();

		public UnityEvent eventResetReady = new UnityEvent();
		public UnityEvent eventFinish = new UnityEvent();
		public UnityEvent eventTakeScreenshot = new UnityEvent();
		public UnityEvent<int> eventAddScore = new UnityEvent<int>();
		public UnityEvent<int> eventAddCoins = new UnityEvent<int>();
		public UnityEvent<int> eventSetCurrentGamemode = new UnityEvent<int>();
		public UnityEvent<string, int> eventUsePowerup = new UnityEvent<string, int>();

		protected TorroDorArcadeGame()
		{
			games.Add(this);
		}

		public virtual void Awake()
		{
		}

		public abstract void play();

		public abstract void reset(Character character);

		public abstract void revive();

		public abstract void switchSound(bool state);

		/// <summary>
		/// The arcade's current game mode has changed.
		/// </summary>
		public virtual void OnChanged()
		{
		}
	}
}
