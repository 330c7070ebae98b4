using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// A mode's first-play tutorial; closing it starts play.
	/// </summary>
	public class Popup_Tutorial : Popup
	{
		public enum TutoType { CLASSIC, DEFENDER, SNIPER, GEAR }

		/// <summary>
		/// Found under the PopupManager, so it is there while the pop-up is still hidden.
		/// </summary>
		public static Popup_Tutorial instance
		{
			get { return PopupManager.instance.GetComponentInChildren<Popup_Tutorial>(true); }
		}

		/// <summary>
		/// One page per TutoType.
		/// </summary>
		public GameObject[] pages;

		public void SetType(TutoType type)
		{
			for (int i = 0; i < pages.Length; i++)
				pages[i].SetActive(i == (int)type);
		}

		public override void hide()
		{
			base.hide();
			GameMode.instance.FinishTutorial();
		}
	}
}
