using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// A playable character. Price 0 is free; a character with an unlock threshold is won with
	/// that best score instead of bought.
	/// </summary>
	public class Character : ScriptableObject
	{
		public int id;
		public string internalName;
		public Texture menuTexture;
		public int price;
		public int unlockThreshold;
	}
}
