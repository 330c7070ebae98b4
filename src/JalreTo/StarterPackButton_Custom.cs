/*
 * Only stores the button's state; setState hides or shows nothing.
 */
using UnityEngine;

namespace JalreTo
{
	public class StarterPackButton_Custom : MonoBehaviour
	{
		public enum State { INVISIBLE, AVAILABLE }

		public State state;

		public void setState(State newState)
		{
			state = newState;
		}
	}
}
