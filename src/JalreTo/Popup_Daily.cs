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
			// Claim goes first, so the reward is granted before the pop-up closes.
			DailyScreen.instance.claim();
			hide();
		}
	}
}
