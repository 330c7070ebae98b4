using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// One character in the shop's grid.
	/// </summary>
	public class ShopItem_Custom : MonoBehaviour
	{
		public enum State { SELECTED, THRESHOLD_UNLOCKED, THRESHOLD_LOCKED, UNLOCKED, LOCKED }

		public State state;
		public int tier;
		public string internalName;

		public UITexture texture;
		public UILabel priceText;
		public UISprite background;

		public void setState(State newState)
		{
			state = newState;
			UpdateSprites();
		}

		public void setTier(int newTier)
		{
			tier = newTier;
		}

		public void SetInternalName(string itemName)
		{
			internalName = itemName;
		}

		public void UpdateSprites()
		{
			background.spriteName = "ShopItem_" + state;
		}

		/// <summary>
		/// Marks the character as seen, so it no longer shows as new.
		/// </summary>
		public void SaveNotification()
		{
			PlayerPrefs.SetInt("seen." + internalName, 1);
		}

		public void FeedBackButton()
		{
			GetComponent<Animator>().SetTrigger("Feedback");
		}
	}
}
