using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// A pop-up under the PopupManager, shown by type.
	/// </summary>
	public class Popup : MonoBehaviour
	{
		public virtual void hide()
		{
			PopupManager.instance.hidePopup(this);
		}
	}

	public class IPopup_IAP : Popup
	{
	}

	public class IPopup_HalfPack : Popup
	{
	}

	public class PopUp_PUOffer_Custom : Popup
	{
	}

	public class Popup_Reward_Custom : Popup
	{
		public UILabel rewardLabel;
	}
}
