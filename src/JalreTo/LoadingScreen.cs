using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// Covers the game at launch and fades out.
	/// </summary>
	public class LoadingScreen : MonoBehaviour
	{
		public static LoadingScreen instance;

		public bool doingFade;

		public float fadeDuration = 1f;

		void Awake()
		{
			instance = this;
			doingFade = true;
		}

		void Start()
		{
			TweenAlpha.Begin(gameObject, fadeDuration, 0).onFinished.Add(new EventDelegate(onFadeOut));
		}

		void onFadeOut()
		{
			doingFade = false;
			gameObject.SetActive(false);
		}
	}
}
