using UnityEngine;

namespace Player
{
	/// <summary>
	/// What a minigame scene holds to start on its own: the MiniGameTester, which makes the step
	/// manager and starts the steps when no loader does, and a listener that logs the end of the
	/// steps, as AirportGameStepListener hears it when the loader runs the minigame.
	/// </summary>
	public static class Minigames
	{
		public static void Tester()
		{
			GameObject tester = Build.Object("MiniGameTester", null);
			tester.AddComponent<MiniGameTester>();
			tester.AddComponent<StepsCompletedLog>();
		}

		/// <summary>
		/// The camera of a step: GameStepManager moves its own camera there and disables this one.
		/// It is the main camera until then, for the scripts that measure the view in Start.
		/// </summary>
		public static GameStepInfo Step(GameObject step, int id)
		{
			GameStepInfo info = step.AddComponent<GameStepInfo>();
			info.id = id;
			info.camera = Build.Camera("StepCamera", null, 0f, 0f, 1f, 0f, true);
			return info;
		}
	}

	/// <summary>
	/// Logs "Steps completed" when the step manager that the tester made has run every step.
	/// It goes with the tester, so it is gone when the loader runs the minigame.
	/// </summary>
	public class StepsCompletedLog : MonoBehaviour
	{
		void Start()
		{
			GameStepManager manager = FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
			if (manager != null)
			{
				manager.AddEventListener(gameObject);
			}
		}

		void OnStepsCompleted()
		{
			Debug.Log("Steps completed");
		}
	}
}
