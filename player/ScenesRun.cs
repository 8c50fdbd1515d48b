using UnityEngine;

namespace Player
{
	/// <summary>
	/// What AirportLoader adds to a minigame that the hub loads: the back button, and the big
	/// animal of the station ("biganimal" + the lower-cased animal type).
	/// </summary>
	public static class ScenesRun
	{
		/// <summary>
		/// The back button, seen by its own camera away from the game, so that only it takes touches
		/// there; it places itself against the left edge. Its clip fades it in.
		/// </summary>
		[Scene("backButton")]
		static void BackButton()
		{
			GameObject root = Build.Object("BackButton", null, 100f, 0f, 0f);
			Build.Camera("ButtonCamera", root, 0f, 0f, 1f, 5f, false);
			GameObject button = Build.Object("Button", root, 0f, 0.8f, 0f);
			Build.Box(button, 0.25f, 0.25f);
			button.AddComponent<UnityInputDetectorBehaviour>();
			Build.Sprite(button, "BackButton", 0.25f, 0.25f);
			Build.Sound("ClickSound", root, 0.3f);
			Build.Animation(root, "BackButtonFadeIn", 0.5f).playAutomatically = false;
			root.AddComponent<BackButton>();
		}

		[Scene("biganimalhippo")]
		static void Hippo()
		{
			BigAnimal(AnimalType.Hippo);
		}

		[Scene("biganimalcoon")]
		static void Coon()
		{
			BigAnimal(AnimalType.Coon);
		}

		[Scene("biganimalcow")]
		static void Cow()
		{
			BigAnimal(AnimalType.Cow);
		}

		[Scene("biganimalbear")]
		static void Bear()
		{
			BigAnimal(AnimalType.Bear);
		}

		[Scene("biganimalmonkey")]
		static void Monkey()
		{
			BigAnimal(AnimalType.Monkey);
		}

		[Scene("biganimalelephant")]
		static void Elephant()
		{
			BigAnimal(AnimalType.Elephant);
		}

		/// <summary>
		/// The station's animal, out of view until a minigame takes it to its place: flagged big,
		/// with two points for forbidden items and colour animators on its body for the scanner.
		/// </summary>
		static void BigAnimal(AnimalType type)
		{
			AirportAnimal animal = ScenesPhone.Animal(type, null);
			animal.transform.position = new Vector3(0f, -20f, 0f);
			animal.isBigAnimal = true;
			Transform points = animal.transform.Find("Animal/ForbiddenItemPoints");
			Build.Object("ForbiddenItemPoint1", points.gameObject, -0.2f, 0.1f, 0f).AddComponent<ForbiddenItemPoint>();
			Build.Object("ForbiddenItemPoint2", points.gameObject, 0.2f, -0.2f, 0f).AddComponent<ForbiddenItemPoint>();
			foreach (tk2dSprite sprite in animal.transform.Find("Animal/Body").GetComponentsInChildren<tk2dSprite>())
			{
				sprite.gameObject.AddComponent<tk2dPropertyAnimator>();
			}
		}
	}
}
