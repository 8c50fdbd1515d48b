using UnityEngine;

namespace Player
{
	/// <summary>
	/// What a minigame scene needs to run on its own, without the loader: its steps, each with the
	/// camera that the step manager aligns to, and the game's MiniGameTester, which makes a step
	/// manager and starts the first step.
	/// </summary>
	public static class MiniGames
	{
		/// <summary>
		/// The step manager's camera shows two units of height, so the steps are built to that size.
		/// </summary>
		public const float CameraSize = 1f;

		public static GameStepInfo Step(GameObject root, int id)
		{
			GameStepInfo step = root.AddComponent<GameStepInfo>();
			step.id = id;
			step.camera = Build.Camera("Camera", root, 0f, 0f, CameraSize, 0f, true);
			return step;
		}

		/// <summary>
		/// The tester, with a listener that logs the end of the steps as the loader's listener
		/// would hear it.
		/// </summary>
		public static void Tester()
		{
			MiniGameTester tester = Build.Object("MiniGameTester", null).AddComponent<MiniGameTester>();
			tester.AddEventListener(Build.Object("StepsListener", null).AddComponent<StepsListener>().gameObject);
		}
	}

	/// <summary>
	/// Hears the step manager that the tester makes and logs "Steps completed" when it is done.
	/// </summary>
	public class StepsListener : MonoBehaviour
	{
		public const string Completed = "Steps completed";

		void OnPrepareSceneForTest()
		{
			UnityObjectHelper.FindObjectByType<GameStepManager>().AddEventListener(gameObject);
		}

		void OnStepsCompleted()
		{
			Debug.Log(Completed);
		}
	}
}
