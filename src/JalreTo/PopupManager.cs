using UnityEngine;
using UnityEngine.Events;

namespace JalreTo
{
	/// <summary>
	/// Holds the pop-ups as children, shows one by type and tells when one closes.
	/// </summary>
	public class PopupManager : MonoBehaviour
	{
		public static PopupManager instance;

		public UnityEvent<Popup> eventPopupHide = new UnityEvent<Popup>();

		Popup current;

		void Awake()
		{
			instance = this;
		}

		public void showPopup<T>() where T : Popup
		{
			current = GetComponentInChildren<T>(true);
			current.gameObject.SetActive(true);
		}

		public Popup getCurrentPopup()
		{
			return current;
		}

		internal void hidePopup(Popup popup)
		{
			popup.gameObject.SetActive(false);
			if (current == popup) current = null;
			eventPopupHide.Invoke(popup);
		}
	}
}
