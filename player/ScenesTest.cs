/*
 * Builds the test scene in code. It places a lone coon with a load test, two animal families and a
 * big bear, and a walking cow with its destination. A top row of buttons covers every minigame and
 * a second row every mood value. Then come the washing robot's test hand above a floor, its test
 * head, and the frame rate and version readouts. Family places a parent and a smaller baby, and
 * Button makes the shared clickable frame with its label.
 */
using System;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The testers' scene (AirportLoader.LoadTestScene): a row of buttons that load each minigame
	/// with a big animal, a row of mood buttons for the animal families, a walking animal, an
	/// animal put on a point, the washing robot's test parts, the frame rate and the version.
	/// </summary>
	public static class ScenesTest
	{
		static readonly AnimalType[] BigAnimals = { AnimalType.Hippo, AnimalType.Coon, AnimalType.Cow, AnimalType.Bear, AnimalType.Monkey, AnimalType.Elephant };

		[Scene("testScene")]
		static void TestScene()
		{
			Build.Camera("Camera", null, 0f, 0f, 3.84f, 0f, true);

			ScenesPhone.Animal(AnimalType.Coon, null);
			GameObject load = Build.Object("AnimalLoadTest", null, -4.2f, -3.2f, 0f);
			Build.Object("AnimalPoint", load).AddComponent<AnimalPoint>();
			load.AddComponent<AnimalLoadTest>();

			GameObject families = Build.Object("AnimalFamilies", null, -1.5f, -2f, 0f);
			Family(families, AnimalType.Hippo, 0f);
			Family(families, AnimalType.Cow, 2.8f);
			GameObject big = Build.Object("BigAnimals", null, 3.5f, -2f, 0f);
			ScenesPhone.Animal(AnimalType.Bear, big).isBigAnimal = true;

			GameObject walker = Build.Object("AnimalWalker", null, -2.5f, 0.5f, -0.5f);
			Build.Point("AnimalWalkPoint", walker, 0f, 0f, 0f);
			walker.AddComponent<AnimalWalkScript>();
			WalkTestScript walk = walker.AddComponent<WalkTestScript>();
			walk.animaltype = AnimalType.Cow;
			walk.moveDestination = Build.Point("WalkDestination", null, 0.5f, 0.5f, -0.5f);

			MinigameType[] games = (MinigameType[])Enum.GetValues(typeof(MinigameType));
			// i starts at 1 to skip None, the first value GetValues returns since it is 0. Each
			// button sits 1 further right from x -4.5, so the ten minigames reach x 4.5.
			for (int i = 1; i < games.Length; i++)
			{
				GameObject button = Button(games[i].ToString(), -4.5f + (i - 1) * 1f, 3.2f);
				GameTestButton test = button.AddComponent<GameTestButton>();
				test.minigameType = games[i];
				// The big animals repeat in turn. MiniGame1CarSeats gets Hippo and
				// MiniGame6WashPlane gets Elephant. MiniGame7SecurityCheck, the seventh, wraps
				// back to Hippo.
				test.bigAnimalType = BigAnimals[(i - 1) % BigAnimals.Length];
			}
			AnimalTestButton.MoodTest[] moods = (AnimalTestButton.MoodTest[])Enum.GetValues(typeof(AnimalTestButton.MoodTest));
			// Unlike the minigame row, this loop starts at 0, so every mood value gets a button,
			// the first at x -4.5, on the row 0.9 lower.
			for (int i = 0; i < moods.Length; i++)
			{
				Button(moods[i].ToString(), -4.5f + i * 1f, 2.3f).AddComponent<AnimalTestButton>().currentMood = moods[i];
			}

			GameObject floor = Build.Object("Floor", null, 4.5f, -3.7f, 0f);
			Build.Box(floor, 1.5f, 0.2f);
			GameObject hand = Build.Object("WashingRobotHand", null, 4.5f, 1f, 0f);
			Build.Box(hand, 0.5f, 0.5f);
			// A kinematic body is moved only by script and is not pushed by physics.
			hand.AddComponent<Rigidbody>().isKinematic = true;
			hand.AddComponent<WashingRobotHandTest>().enableGravity = true;
			Build.Object("WashingRobotHead", null, 4.5f, 1.8f, 0f).AddComponent<WashingRobotHeadTest>();

			Build.Object("FPSReadOut", null).AddComponent<FPSReadOut>();
			GameObject version = Build.Object("GameVersionNumber", null, 4.2f, -3.6f, -1f);
			Build.Text("VersionText", version, string.Empty);
			Build.Text("VersionShadow", version, string.Empty);
			version.AddComponent<GameVersionNumber>().version = "1.0";
		}

		static void Family(GameObject families, AnimalType type, float x)
		{
			GameObject family = Build.Object(type + "Family", families, x, 0f, 0f);
			family.AddComponent<AirportAnimalFamily>().familyType = type;
			ScenesPhone.Animal(type, family).transform.localPosition = new Vector3(-0.6f, 0f, 0f);
			AirportAnimal baby = ScenesPhone.Animal(type, family);
			baby.isBaby = true;
			baby.transform.localPosition = new Vector3(0.6f, -0.3f, 0f);
			baby.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		}

		static GameObject Button(string label, float x, float y)
		{
			GameObject button = Build.Object(label + "Button", null, x, y, -1f);
			// The 0.9 by 0.6 box leaves a 0.1 gap between buttons set 1 apart, and 0.3 between
			// rows set 0.9 apart.
			Build.Box(button, 0.9f, 0.6f);
			button.AddComponent<UnityInputDetectorBehaviour>();
			Build.Sprite(button, "TestButton", 0.9f, 0.6f);
			Build.Text("Label", button, label);
			return button;
		}
	}
}
