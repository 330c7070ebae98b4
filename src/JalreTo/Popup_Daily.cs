using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;

namespace JalreTo
{
	public class Popup_Daily : Popup
	{
		public Popup_Daily()
		{
		}
		void Awake()
		{
		}

		void OnEnable()
		{
		}

		public void onDailyClick(){
			// In the tutorial the claim moves RSPIN to RCLAIM, and the reward pop-up it opens brings
			// RCLOSE, where the hand points at that pop-up's close.
			bool tutorial = Tutorial_Manager_Crystal.instance.tutoState == Tutorial_Manager_Crystal.TutorialState.RSPIN;
			if (tutorial) Tutorial_Manager_Crystal.instance.NextStep();
			// Claim goes first, so the reward is granted before the pop-up closes.
			DailyScreen.instance.claim();
			if (tutorial) Tutorial_Manager_Crystal.instance.NextStep();
			hide();
		}
	}
}
