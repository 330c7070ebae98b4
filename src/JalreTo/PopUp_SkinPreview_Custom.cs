/*
 * Keeps the previewed character, its shop-item state and the shop that opened it, and copies the
 * character's name and menu texture into the pop-up's label and texture.
 */
using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// Shows a character the player does not own yet.
	/// </summary>
	public class PopUp_SkinPreview_Custom : Popup
	{
		public UILabel nameLabel;
		public UITexture preview;

		public ShopScreen_Custom shop;
		public Character character;
		public ShopItem_Custom.State state;

		public void SetShop(ShopScreen_Custom shopScreen)
		{
			shop = shopScreen;
		}

		/// <summary>
		/// The state is only stored here; the label and texture show the character whatever its
		/// state.
		/// </summary>
		public void SetPopUp(Character c, ShopItem_Custom.State itemState)
		{
			character = c;
			state = itemState;
			nameLabel.text = c.internalName;
			preview.mainTexture = c.menuTexture;
		}
	}
}
