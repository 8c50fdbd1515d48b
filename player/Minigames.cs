using UnityEngine;

namespace Player
{
	/// <summary>
	/// What a minigame scene holds to start on its own: the MiniGameTester, which makes the step
	/// manager and starts the steps when no loader does, with the listener that logs their end.
	/// </summary>
	public static class Minigames
	{
		public static void Tester()
		{
			Build.Object("MiniGameTester", null).AddComponent<MiniGameTester>().AddEventListener(Build.Object("StepsListener", null).AddComponent<ScenesWashPlane.StepsListener>().gameObject);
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
}
