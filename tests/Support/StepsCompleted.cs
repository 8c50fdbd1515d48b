using UnityEngine;

namespace Airport.Tests
{
	/// <summary>
	/// Listens to the step manager of a minigame scene started on its own (the MiniGameTester
	/// makes it, and nothing else listens) and notes when all its steps are done.
	/// </summary>
	public class StepsCompleted : MonoBehaviour
	{
		public bool done;

		void OnStepsCompleted()
		{
			done = true;
		}

		public static StepsCompleted Listen()
		{
			StepsCompleted listener = new GameObject("StepsCompletedListener").AddComponent<StepsCompleted>();
			Play.Find<GameStepManager>().AddEventListener(listener.gameObject);
			return listener;
		}
	}
}
