using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// Shows the round's score while playing.
	/// </summary>
	public class GameplayScreen_Custom : ArcadeScreen
	{
		static GameplayScreen_Custom instance;

		public UILabel scoreLabel;

		protected override void Awake()
		{
			instance = this;
		}

		void Update()
		{
			scoreLabel.text = "" + TorroDorArcade.instance.getScore();
		}

		protected override void onHide()
		{
			gameObject.SetActive(false);
		}

		protected override void onShow(TorroDorArcade.State oldState)
		{
			gameObject.SetActive(true);
		}

		/// <summary>
		/// Shakes the score label after a wrong shot.
		/// </summary>
		public static void ShakeScore()
		{
			instance.scoreLabel.GetComponent<Animator>().SetTrigger("Shake");
		}
	}
}
