using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// The start screen's power-up counts, the games counted toward the power-up offer, and the
	/// power-up icon that the start-screen tutorial points at.
	/// </summary>
	public class PowerUps_UI_Manager : MonoBehaviour
	{
		public UILabel bombLabel, slowLabel;

		public bool setNextTutorialStep;

		public int gamesForOffer = 3;

		public void OnShow()
		{
			bombLabel.text = "" + SaveGameSystem.instance.getPowerupCount("bomb");
			slowLabel.text = "" + SaveGameSystem.instance.getPowerupCount("slow");
		}

		public void AddGameForPUOffer()
		{
			int games = PlayerPrefs.GetInt("puOfferGames", 0) + 1;
			if (games >= gamesForOffer)
			{
				games = 0;
				PopupManager.instance.showPopup<PopUp_PUOffer_Custom>();
			}
			PlayerPrefs.SetInt("puOfferGames", games);
		}

		public void onIconClick()
		{
			if (setNextTutorialStep)
			{
				setNextTutorialStep = false;
				Tutorial_Manager_Crystal.instance.NextStep();
				// SSHOP: the tutorial's shop is the power-up offer; its close ends the shop steps.
				PopupManager.instance.showPopup<PopUp_PUOffer_Custom>();
			}
		}
	}
}
