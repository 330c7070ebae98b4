using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// The start screen's reward button: hidden, ready, or waiting for the next reward.
	/// </summary>
	public class RouletteButton : MonoBehaviour
	{
		public enum State { INVISIBLE, AVAILABLE, WAITING }

		public State state;

		public void setState(State newState)
		{
			state = newState;
			gameObject.SetActive(newState != State.INVISIBLE);
		}

		public void CheckNotification()
		{
			setState(DailyButton.getSecondsUntilReward() > 0 ? State.WAITING : State.AVAILABLE);
		}
	}
}
