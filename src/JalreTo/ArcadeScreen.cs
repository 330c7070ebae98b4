using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// A screen the arcade shows for a state and hides when the state changes.
	/// </summary>
	public abstract class ArcadeScreen : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected abstract void onHide();

		protected abstract void onShow(TorroDorArcade.State oldState);

		internal void hide()
		{
			onHide();
		}

		internal void show(TorroDorArcade.State oldState)
		{
			onShow(oldState);
		}
	}

	public abstract class IStartScreen : ArcadeScreen
	{
		public void startGame()
		{
			TorroDorArcade.instance.setState(TorroDorArcade.State.GAMEPLAY_SCREEN);
		}

		public void openDaily()
		{
			PopupManager.instance.showPopup<Popup_Daily>();
		}
	}

	public abstract class IShopScreen : ArcadeScreen
	{
		/// <summary>
		/// Leaves the shop: the game is reset with the chosen character, which brings the start screen.
		/// </summary>
		public void goBack()
		{
			TorroDorArcade.instance.resetGame();
		}

		public void selectCharacter(Character c)
		{
			SaveGameSystem.instance.setCurrentCharacter(c.id);
		}
	}
}
