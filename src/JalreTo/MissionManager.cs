namespace JalreTo
{
	/// <summary>
	/// Missions are not in this version: no object creates one, and GameMode checks for null.
	/// </summary>
	public class MissionManager
	{
		public static MissionManager instance;

		public void SetListener()
		{
		}

		public void OnReset()
		{
		}
	}
}
