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
			Build.Object("MiniGameTester", null).AddComponent<MiniGameTester>().AddEventListener(Build.Object("StepsListener", null).AddComponent<StepsListener>().gameObject);
		}

		/// <summary>
		/// Hears the step manager that the tester makes and logs the end of the steps, as the
		/// loader's AirportGameStepListener would hear it.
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

		/// <summary>
		/// What HighFiveScript finds beside the panda: the space that takes touches behind it, at the
		/// depth given, and its sounds.
		/// </summary>
		public static void HighFiveSpaceAndSounds(GameObject highFive, float spaceZ)
		{
			GameObject space = Build.Object("HighFiveSpace", highFive, 0f, 0f, spaceZ);
			Build.Box(space, 2.7f, 2f);
			space.AddComponent<UnityInputDetectorBehaviour>();
			Build.Sound("HighFiveSound", highFive, 0.5f);
			Build.Sound("PopInSound", highFive, 0.3f);
			Build.Sound("PopOutSound", highFive, 0.3f);
			Build.Sound("YahooSound", Build.Object("PandaSounds", highFive), 1f);
		}

		/// <summary>
		/// The panda of the high five, in its resting pose: its lean clip's first event comes at
		/// the time given, and the hand that takes the child's touch sits at its place in the panda.
		/// </summary>
		public static GameObject HighFivePanda(GameObject parent, Vector3 place, float leanEvent, Vector3 hand, float handSize)
		{
			GameObject pandaHighFive = Build.Object("PandaHighFive", parent, place.x, place.y, place.z);
			Build.Animation(pandaHighFive, "PandaLean", 0.6f, leanEvent, "OnLeanPanda", 0.6f, "OnLeanBackPanda").playAutomatically = false;
			GameObject panda = Build.Object("Panda", pandaHighFive);
			Build.Sprite(panda, "PandaHighFiveBody", 0.8f, 1f);
			GameObject head = Build.Object("Head", panda, 0f, 0.35f, -0.1f);
			GameObject eyes = Build.Object("Eyes", head);
			foreach (string sprite in new string[] { "EyesBlinkSprite", "EyesWinkSprite", "EyesNormalSprite" })
			{
				Build.Sprite(sprite, eyes, 0f, 0f, 0f, 0.3f, 0.1f);
			}
			GameObject mouth = Build.Object("Mouth", head, 0f, -0.1f, 0f);
			Build.Sprite("MouthNormalSprite", mouth, 0f, 0f, 0f, 0.15f, 0.05f);
			Build.Sprite("MouthSmileSprite", mouth, 0f, 0f, 0f, 0.15f, 0.05f);
			GameObject hands = Build.Object("Hands", panda, 0f, 0f, -0.2f);
			Build.Sprite("HandsDown", hands, 0f, -0.25f, 0f, 0.7f, 0.2f);
			tk2dSprite up = Build.Sprite("HandsUp", hands, 0f, 0.4f, 0f, 0.7f, 0.2f);
			up.renderer.enabled = false;
			Build.Animation(up.gameObject, "HandsUp", 0.5f).playAutomatically = false;
			GameObject highFive = Build.Object("HandsHighFive", hands);
			Build.Animation(highFive, "HandWave", 0.5f).playAutomatically = false;
			GameObject handObject = Build.Object("HandHighFiveRight", highFive, hand.x, hand.y, hand.z);
			Build.Sprite(handObject, "HandHighFiveRight", handSize, handSize).renderer.enabled = false;
			Build.Box(handObject, handSize, handSize);
			handObject.AddComponent<UnityInputDetectorBehaviour>();
			pandaHighFive.AddComponent<PandaHighFive>();
			return pandaHighFive;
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
