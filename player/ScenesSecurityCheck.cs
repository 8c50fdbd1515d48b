using UnityEngine;

namespace Player
{
	/// <summary>
	/// The security check minigame. Step one: animals walk in one by one; the child puts each one's
	/// bag on the belt, and the animal walks through the checkpoint and takes its bag back. The
	/// animal of the big animal's kind gets the red light, and the camera goes to step two: the
	/// child starts the scan, which shows the big animal's forbidden items, and drags each into the
	/// trolley. Then the queue goes on, and the end scene shows the animals.
	/// </summary>
	public static class ScenesSecurityCheck
	{
		public const int Animals = 3;

		/// <summary>
		/// Forbidden items ignore collisions among themselves by their layer, so they have one of
		/// their own.
		/// </summary>
		const int ForbiddenItemsLayer = 20;

		static readonly LuggageGroup[] BagSizes =
		{
			LuggageGroup.Big, LuggageGroup.Small, LuggageGroup.Big, LuggageGroup.Big, LuggageGroup.Small, LuggageGroup.Big
		};

		[Scene("minigame7securitycheck")]
		static void SecurityCheck()
		{
			Minigames.Tester();
			BigAnimal(GameObject.Find("MiniGameTester"));
			StepOne();
			StepTwo();
			ScenesFindLuggage.EndAnimals();
		}

		/// <summary>
		/// Started on its own, the scene has no big-animal scene beside it, so the tester holds one;
		/// the tester and this animal are removed when the loader brings the scene.
		/// </summary>
		static void BigAnimal(GameObject tester)
		{
			AirportAnimal animal = MinigameParts.Animal<AirportAnimal>(AnimalType.Hippo, tester, 0f, 20f, 0f);
			animal.isBigAnimal = true;
			GameObject points = animal.transform.Find("Animal/ForbiddenItemPoints").gameObject;
			Build.Object("ForbiddenItemPoint0", points, -0.1f, 0.05f, 0f).AddComponent<ForbiddenItemPoint>();
			Build.Object("ForbiddenItemPoint1", points, 0.1f, -0.1f, 0f).AddComponent<ForbiddenItemPoint>();
			animal.transform.Find("Animal/Body/BodySprite").gameObject.AddComponent<tk2dPropertyAnimator>();
		}

		static void StepOne()
		{
			GameObject step = Build.Object("Step1", null);
			GameStepInfo info = step.AddComponent<GameStepInfo>();
			info.id = 0;
			info.camera = Build.Camera("step1camera", step, 0f, 0f, 1f, 0f, false);
			Build.Sprite("Hall", step, 0f, 0f, 2f, 2.7f, 2f);
			Ground(step);

			GameObject points = Build.Object("Points", step);
			Build.Point("AnimalStartPoint", points, -0.7f, -0.75f, 0f);
			Build.Point("MoveToPoint", points, 1.7f, -0.75f, 0f);
			GameObject walker = Build.Object("AnimalWalker", step, -1.7f, -0.75f, 0f);
			Build.Object("AnimalWalkPoint", walker);
			walker.AddComponent<AnimalWalkScript>();

			GameObject band = Build.Object("SecurityBand", step, 0.35f, -0.2f, 0.2f);
			Build.Sprite(band, "SecurityBand", 1.4f, 0.1f);
			Build.Point("MovePosition", band, 0.6f, 0f, 0f);
			Build.Point("TopPosition", band, 0f, 0.05f, 0f);
			band.AddComponent<Securityband>();

			GameObject box = Build.Object("SecurityBox", step, -0.15f, -0.1f, 0f);
			Build.Sprite(box, "SecurityBox", 0.4f, 0.2f);
			Build.Trigger(box, 0.4f, 0.2f);
			Build.Point("MovePosition", box, 0.9f, 0f, 0f);
			Build.Point("ItemPosition", box, 0f, 0.05f, -0.1f);
			Build.Sound("TrackSound", box, 1f).loop = true;
			box.AddComponent<SecurityBox>();

			GameObject checkpoint = Build.Object("CheckPoint", step, 0.35f, -0.45f, 0f);
			Build.Sprite(checkpoint, "CheckPointGate", 0.15f, 0.7f);
			Build.Trigger(checkpoint, 0.15f, 0.7f);
			GameObject lights = Build.Object("Lights", checkpoint, 0f, 0.45f, -0.1f);
			Build.Sound("CorrectSound", Build.Sprite("greenlight", lights, -0.05f, 0f, 0f, 0.08f, 0.08f).gameObject, 0.5f);
			Build.Sound("WrongSound", Build.Sprite("redlight", lights, 0.05f, 0f, 0f, 0.08f, 0.08f).gameObject, 1f);
			lights.AddComponent<CheckPointLights>();
			checkpoint.AddComponent<CheckPoint>();

			GameObject bagReturn = Build.Object("BagReturnCollider", step, 1.05f, -0.45f, 0f);
			Build.Trigger(bagReturn, 0.1f, 0.7f);
			bagReturn.AddComponent<BagReturnCollider>();

			GameObject bags = Build.Object("SecurityItems", step, 0f, 3f, 0f);
			for (int i = 0; i < Animals * 2; i++)
			{
				SecurityItem(bags, i < Animals ? LuggageGroup.Big : LuggageGroup.Small, i);
			}

			Minigame7step1 script = step.AddComponent<Minigame7step1>();
			script.loadable_animals = MinigameParts.Prefabs(BagSizes);
			script.animalsLoadLimit = Animals;
		}

		static void StepTwo()
		{
			GameObject step = Build.Object("Step2", null, 0f, 5f, 0f);
			Build.Camera("step2camera", step, 0f, 0f, 1f, 0f, false).enabled = false;
			Build.Sprite("ScanRoom", step, 0f, 0f, 2f, 2.7f, 2f);
			Ground(step);

			GameObject checkpoint = Build.Object("BigCheckPoint", step);
			Build.Point("AnimalStandPoint", checkpoint, -0.2f, -0.75f, 0f);

			GameObject scanner = Build.Object("Scanner", step, -0.2f, -0.3f, 0.5f);
			Build.Sprite(scanner, "Scanner", 0.9f, 1.1f);
			Build.Sound("ScanSound", scanner, 2f);
			foreach (AnimalType type in MinigameParts.AllAnimals)
			{
				GameObject skeleton = Build.Object("Skeleton" + type, scanner, 0f, 0f, -0.1f);
				Build.Sprite("SkeletonSprite", skeleton, 0f, 0f, 0f, 0.4f, 0.5f);
				skeleton.AddComponent<AnimalSkeleton>().animalType = type;
			}

			GameObject button = Build.Object("StartScanButton", step, 1f, 0.6f, 0f);
			Build.Box(button, 0.3f, 0.3f);
			button.AddComponent<UnityInputDetectorBehaviour>();
			Build.Sprite("NormalSprite", button, 0f, 0f, 0f, 0.3f, 0.3f);
			Build.Sprite("LightedUpSprite", button, 0f, 0f, 0f, 0.3f, 0.3f);
			Build.Sound("PressScanButtonSound", button, 0.3f);
			MinigameParts.Sparks("ButtonSparks", button, 0f, 0f, -0.1f).duration = 0f;
			button.AddComponent<StartScanButton>();

			GameObject trolley = Build.Object("Trolley", step, 0.5f, -0.7f, 0f);
			Build.Sprite(trolley, "Trolley", 0.4f, 0.3f);
			Build.Box(trolley, 0.4f, 0.3f);
			Build.Sound("ThrowingItemSound", trolley, 0.5f);
			trolley.AddComponent<Trolley>();

			GameObject items = Build.Object("ForbiddenItems", step, 0f, 3f, 0f);
			for (int i = 0; i < 3; i++)
			{
				ForbiddenItem(items, i);
			}

			Build.Animation(step, "scanneranimation", 2f, 1.9f, "OnScanDone").playAutomatically = false;
			step.AddComponent<Minigame7Step2>().targetColor = new Color(0.2f, 0.2f, 0.3f, 1f);
		}

		static void Ground(GameObject step)
		{
			GameObject ground = Build.Object("Ground", step, 0f, -0.95f, 0.3f);
			Build.Box(ground, 2.7f, 0.1f);
			ground.AddComponent<Step2Ground>();
		}

		/// <summary>
		/// A bag: dragged with physics, it falls when let go; its sub-collider meets the box.
		/// </summary>
		static void SecurityItem(GameObject parent, LuggageGroup size, int i)
		{
			GameObject go = Build.Object("SecurityItem" + i, parent, -1f + i * 0.35f, 0f, 0f);
			Build.Box(go, 0.2f, 0.16f);
			go.AddComponent<Rigidbody>().isKinematic = true;
			Build.Sprite("Sprite", go, 0f, 0f, 0f, 0.2f, 0.16f);
			GameObject sub = Build.Object("SubCollider", go, 0f, 0f, 0.2f);
			Build.Trigger(sub, 0.18f, 0.14f);
			sub.AddComponent<ItemSubCollider>();
			Build.Point("BotomPoint", go, 0f, -0.08f, 0f);
			MinigameParts.Sparks("Sparks", go, 0f, 0f, -0.1f);
			Build.Sound("FallenOnTheGroundSound", go, 0.5f);
			Build.Sound("PlaceItemOnSecurityBand", go, 0.5f);
			Build.Sound("TakeFromAnimalSound", go, 0.5f);
			go.AddComponent<PhysicDrag>();
			go.AddComponent<OutOfScreenPrevention>();
			go.AddComponent<SecurityItem>().luggageGroup = size;
		}

		static void ForbiddenItem(GameObject parent, int i)
		{
			GameObject go = Build.Object("ForbiddenItem" + i, parent, -1f + i * 0.35f, 0f, 0f);
			go.layer = ForbiddenItemsLayer;
			Build.Box(go, 0.14f, 0.14f);
			go.AddComponent<Rigidbody>();
			Build.Sprite("Sprite", go, 0f, 0f, 0f, 0.14f, 0.14f);
			GameObject sub = Build.Object("SubCollider", go, 0f, 0f, 0.2f);
			sub.layer = ForbiddenItemsLayer;
			Build.Trigger(sub, 0.12f, 0.12f);
			sub.AddComponent<ItemSubCollider>();
			Build.Sound("FallenOnTheGroundSound", go, 0.5f);
			Build.Sound("TakeFromAnimalSound", go, 0.5f);
			go.AddComponent<PhysicDrag>();
			go.AddComponent<OutOfScreenPrevention>();
			go.AddComponent<ForbiddenItem>();
		}
	}
}
