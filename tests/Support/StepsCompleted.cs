using UnityEngine;

namespace Airport.Tests
{
	/// <summary>
	/// Hears the step manager's OnStepsCompleted, as the loader's listener does when a minigame is
	/// launched from the airport; a minigame scene started on its own has no other listener.
	/// </summary>
	public class StepsCompleted : MonoBehaviour
	{
		public bool heard;

		public static StepsCompleted Listen()
		{
			StepsCompleted listener = new GameObject("StepsCompleted").AddComponent<StepsCompleted>();
			Play.Find<GameStepManager>().AddEventListener(listener.gameObject);
			return listener;
		}

		void OnStepsCompleted()
		{
			heard = true;
		}
	}
}
