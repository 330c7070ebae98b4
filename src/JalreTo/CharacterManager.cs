using UnityEngine;

namespace JalreTo
{
	/// <summary>
	/// The characters, listed by id from 0.
	/// </summary>
	public class CharacterManager : MonoBehaviour
	{
		public static CharacterManager instance;

		public Character[] characters;

		void Awake()
		{
			instance = this;
		}

		public Character getCharacter(int id)
		{
			foreach (Character c in characters)
				if (c.id == id) return c;
			return null;
		}

		public bool isUnlocked(Character c)
		{
			return SaveGameSystem.instance.getBestScore() >= c.unlockThreshold;
		}

		/// <summary>
		/// Free characters are owned, and threshold characters once unlocked; nothing is bought here.
		/// </summary>
		public bool isOwned(Character c)
		{
			return c.unlockThreshold > 0 ? isUnlocked(c) : c.price == 0;
		}
	}
}
