using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The car seats minigame (MiniGame1CarSeats): animals on the ground, the panda's car with four
	/// seats, the gates with their planes far to the right, clouds, and the ending that shows the
	/// animals. The step camera sees 2.67 by 2 units, as GameStepManager's camera does.
	/// </summary>
	public static class ScenesCarSeats
	{
		static readonly AnimalType[] Types = { AnimalType.Hippo, AnimalType.Coon, AnimalType.Cow, AnimalType.Bear, AnimalType.Monkey };

		/// <summary>
		/// The layer that raycasts skip, for areas that are only measured against.
		/// </summary>
		const int IgnoreRaycast = 2;

		/// <summary>
		/// The size of the animals here, against the shared animal's.
		/// </summary>
		const float AnimalSize = 0.35f;

		[Scene("minigame1carseats")]
		static void CarSeats()
		{
			Minigames.Tester();
			GameObject step = Build.Object("Game1Step1", null);
			Minigames.Step(step, 0);

			Build.Point("carStart", step, 0.5f, -0.55f, 0f);
			Build.Point("carDisappearPosition", step, 9f, -0.55f, 0f);
			Build.Point("planeDisappearPosition", step, 1.5f, 2.5f, 0f);
			Build.Box(Build.Object("CarLeftLimit", step, -1.9f, -0.55f, 0f), 0.1f, 1f);
			Build.Box(Build.Object("CarRightLimit", step, 7.5f, -0.55f, 0f), 0.1f, 1f);
			Car(step);

			GameObject positions = Build.Object("AnimalPositionManager", step);
			Build.Point("animalUpLimit", positions, 0f, 0.3f, 0f);
			Build.Point("animalDownLimit", positions, 0f, -0.95f, 0f);
			Build.Point("animalGroundZPositionClose", positions, 0f, 0f, -1.2f);
			Build.Point("animalGroundZPositionFar", positions, 0f, 0f, -1.6f);
			Build.Point("animalFrontPosition", positions, 0f, 0f, -2f);
			float[,] starts = { { -0.75f, -0.95f }, { -0.45f, -0.4f }, { -0.2f, -0.95f }, { 0.3f, -0.95f } };
			for (int i = 0; i < starts.GetLength(0); i++)
			{
				Build.Object("AnimalInitialPosition" + i, positions, starts[i, 0], starts[i, 1], -1.2f).AddComponent<AnimalInitialPosition>();
			}
			positions.AddComponent<AnimalPositionManager>();

			AnimalSpawner spawner = Build.Object("AnimalSpawner", step).AddComponent<AnimalSpawner>();
			spawner.animalPrefabList = new List<AirportAnimal>();
			foreach (AnimalType type in Types)
			{
				spawner.animalPrefabList.Add(Host.Prefab(Small(Animals.Animal<AirportAnimal>(type, null, 0f, 0f, 0f))));
			}
			spawner.animalPrefab = AnimalPrefab();

			GameObject gates = Build.Object("Gates", step);
			for (int i = 0; i < 4; i++)
			{
				Gate(gates, i + 1, 3f + i, 0.25f);
			}
			gates.AddComponent<GateManager>();

			GameObject clouds = Build.Object("Clouds", step, 0f, 0f, 4f);
			Build.Point("cloudAppearPosition", clouds, -3f, 0f, 0f);
			Build.Point("cloudDisappearPosition", clouds, 9f, 0f, 0f);
			Build.Sprite("Cloud1", clouds, -1f, 0.7f, 0f, 0.6f, 0.3f).gameObject.AddComponent<CloudGame1>();
			Build.Sprite("Cloud2", clouds, 2f, 0.8f, 0f, 0.6f, 0.3f).gameObject.AddComponent<CloudGame1>();
			clouds.AddComponent<CloudManagerGame1>().cloudSpeed = 0.1f;

			Ending(step);
			step.AddComponent<Game1Step1>();
		}

		static void Car(GameObject step)
		{
			GameObject car = Build.Object("Car", step, -2.2f, -0.55f, 0f);
			Build.Box(car, 1f, 0.4f);
			Build.Sprite("CarSprite", car, 0f, 0f, 0f, 1f, 0.4f);
			Rigidbody body = car.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.drag = 5f;
			body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
			car.AddComponent<UnityInputDetectorBehaviour>();
			CustomPhysicDrag drag = car.AddComponent<CustomPhysicDrag>();
			drag.velocityDrag = true;
			drag.maxPower = 2.5f;
			car.AddComponent<OutOfScreenPrevention>();
			Build.Sound("drivingSound", car, 1f).loop = true;
			Build.Sound("standbySound", car, 1f).loop = true;

			GameObject seats = Build.Object("SeatManager", car);
			GameObject area = Build.Object("seatCollider", seats, -0.1f, 0.2f, 0f);
			area.layer = IgnoreRaycast;
			Build.Trigger(area, 0.8f, 0.4f).size = new Vector3(0.8f, 0.4f, 10f);
			area.AddComponent<SeatCollider>();
			for (int i = 1; i <= 2; i++)
			{
				Seat(seats, "SeatBg" + i, true, -0.65f + 0.35f * i, 0f, -0.8f);
				Seat(seats, "SeatFr" + i, false, -0.65f + 0.35f * i, -0.05f, -1f);
			}
			seats.AddComponent<SeatManager>();

			PandaDriver(car, 0.3f, 0.1f, -0.5f);
			car.AddComponent<Car>();
		}

		/// <summary>
		/// The shared animal at this minigame's size, with the clip of its happy arms: its parts move
		/// in and its box shrinks, so that its bottom point still says where its feet are.
		/// </summary>
		static T Small<T>(T animal) where T : AirportAnimalBase
		{
			foreach (Transform part in animal.GetComponentsInChildren<Transform>())
			{
				if (part != animal.transform)
				{
					part.localPosition *= AnimalSize;
				}
			}
			BoxCollider box = animal.GetComponent<BoxCollider>();
			box.size = new Vector3(box.size.x * AnimalSize, box.size.y * AnimalSize, box.size.z);
			GameObject arms = animal.transform.Find("Animal/Arms").gameObject;
			if (arms.animation == null)
			{
				Build.Animation(arms, "HappyArms", 0.5f).playAutomatically = false;
			}
			return animal;
		}

		static void Seat(GameObject seats, string name, bool isBack, float x, float y, float z)
		{
			Seat seat = Build.Object(name, seats, x, y, z).AddComponent<Seat>();
			seat.type = name;
			seat.isBack = isBack;
		}

		/// <summary>
		/// The driver: its head turns between the side view with blinking lids and the front view
		/// with glasses, and its hands between driving and waving.
		/// </summary>
		public static PandaDriver PandaDriver(GameObject parent, float x, float y, float z)
		{
			GameObject driver = Build.Object("PandaDriver", parent, x, y, z);
			GameObject panda = Build.Object("Panda", driver);
			GameObject head = Build.Object("Head", panda, 0f, 0.15f, -0.05f);
			Build.Sprite("HeadNormalSprite", head, 0f, 0f, 0f, 0.25f, 0.25f);
			Build.Sprite("HeadSideSprite", head, 0f, 0f, 0f, 0.25f, 0.25f);
			Build.Sprite("GlassesSprite", head, 0f, 0.02f, -0.02f, 0.2f, 0.06f);
			GameObject eyes = Build.Object("Eyes", head, 0f, 0.02f, -0.01f);
			Build.Sprite("EyesNormalSprite", eyes, 0f, 0f, 0f, 0.15f, 0.05f);
			Build.Sprite("EyesWinkSprite", eyes, 0f, 0f, 0f, 0.15f, 0.05f);
			GameObject lids = Build.Object("EyeLids", head, 0f, 0.02f, -0.015f);
			Build.AnimatedSprite(Build.Object("EyeLidsSprite", lids), 0.15f, 0.05f, "blink", 3, 12f, true);
			GameObject hands = Build.Object("Hands", panda, 0.1f, 0f, -0.1f);
			Build.Sprite("HandDrivingSprite", Build.Object("HandDriving", hands), 0f, 0f, 0f, 0.1f, 0.1f);
			GameObject waving = Build.Object("HandWaving", hands, 0f, 0.1f, 0f);
			Build.Sprite("HandWavingSprite", waving, 0f, 0f, 0f, 0.1f, 0.1f);
			Build.Animation(waving, "Wave", 0.5f).playAutomatically = false;
			return driver.AddComponent<PandaDriver>();
		}

		/// <summary>
		/// The animal that the child drags: it carries a spawned airport animal, the bubble with its
		/// gate and the pick-up and place sounds.
		/// </summary>
		static AnimalGame1 AnimalPrefab()
		{
			GameObject animal = new GameObject("AnimalGame1");
			Rigidbody body = animal.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			animal.AddComponent<UnityInputDetectorBehaviour>();
			animal.AddComponent<CustomPhysicDrag>();
			Build.Sound("pickupSound", animal, 0.3f);
			Build.Sound("placeSound", animal, 0.3f);
			GameObject bubble = Build.Object("Bubble", animal, 0f, 0f, -0.1f);
			Build.Sprite("BubbleSprite", bubble, 0f, 0f, 0f, 0.3f, 0.25f);
			Build.Text("GateValue", bubble, string.Empty);
			bubble.transform.localScale = Vector3.zero;
			bubble.AddComponent<Bubble>();
			return Host.Prefab(animal.AddComponent<AnimalGame1>());
		}

		/// <summary>
		/// A gate the animals leave through: its doors, the tube above it, its value and the plane
		/// that takes off when an animal has gone in. Animals are measured against its area.
		/// </summary>
		static void Gate(GameObject gates, int id, float x, float y)
		{
			GameObject gate = Build.Object("Gate" + id, gates, x, y, 1f);
			gate.layer = IgnoreRaycast;
			Build.Trigger(gate, 0.6f, 0.9f).size = new Vector3(0.6f, 0.9f, 10f);
			Build.Sprite("GateSprite", gate, 0f, 0f, 0.1f, 0.6f, 0.9f);
			Build.Sprite("leftDoorSprite", gate, -0.15f, -0.1f, 0f, 0.15f, 0.6f);
			Build.Sprite("rightDoorSprite", gate, 0.15f, -0.1f, 0f, 0.15f, 0.6f);
			Build.Sprite("tubeSprite", gate, 0f, 0.55f, 0f, 0.5f, 0.2f);
			Build.Text("GateValue", gate, string.Empty).transform.localPosition = new Vector3(0f, 0.35f, -0.05f);
			Build.Sound("OpenOrCloseSound", gate, 0.4f);

			GameObject plane = Build.Object("Airplane", gate, 0f, 0.75f, 0.5f);
			Build.Sprite("AirplaneSprite", plane, 0f, 0f, 0f, 0.8f, 0.3f);
			Build.Object("EngineFlame", plane, -0.4f, 0f, 0f).AddComponent<ParticleSystem>().playOnAwake = false;
			Build.Sound("TakeoffSound", plane, 2f);
			plane.AddComponent<AirplaneToTakeOff>();

			GateBehavior behavior = gate.AddComponent<GateBehavior>();
			behavior.id = id;
			behavior.openingAmplitude = 0.15f;
		}

		/// <summary>
		/// The ending, out of the way of the game: the dark mask fades in, the animals that played
		/// stand in the spawn group of their count, and it reports when it is done.
		/// </summary>
		static void Ending(GameObject step)
		{
			GameObject ending = Build.Object("EndCustomAnimals", step, 0f, -30f, 0f);
			Build.Animation(ending, "EndAnimals", 2f, 1f, "OnAnimalsShowed", 2f, "OnAnimalsHidden").playAutomatically = false;
			GameObject objects = Build.Object("Objects", ending);
			Build.Sprite("Lights", objects, 0f, 0f, 1f, 2f, 2f);
			GameObject groups = Build.Object("SpawnGroups", objects);
			for (int count = 3; count <= 4; count++)
			{
				GameObject group = Build.Object("Group" + count, groups);
				for (int i = 0; i < count; i++)
				{
					EndAnimalSpawnPos position = Build.Object("SpawnPos" + i, group, -0.9f + 0.6f * i, -0.5f, 0f).AddComponent<EndAnimalSpawnPos>();
					position.preferTallAnimal = i == 1;
				}
				group.AddComponent<EndAnimalSpawnGroup>().amountAnimalsRequired = count;
			}

			GameObject mask = Build.Object("DarkMask", ending, 0f, 0f, 2f);
			Build.Sprite(mask, "DarkMaskSprite", 2.7f, 2f);
			Build.Animation(mask, "DarkMaskFadeIn", 0.5f, 0.5f, "OnFadedIn").playAutomatically = false;
			mask.AddComponent<EndDarkMask>();

			GameObject particles = Build.Object("EndParticles", ending, 0f, 0f, -1f);
			GameObject emitter = Build.Object("Particles", particles);
			emitter.AddComponent<ParticleSystem>();
			Build.Sound(emitter, 2f);
			particles.AddComponent<EndParticles>();

			EndCustomAnimalsScript script = ending.AddComponent<EndCustomAnimalsScript>();
			script.available_airportAnimals = new List<AirportAnimalEnd>();
			GameObject waiting = Build.Object("Animals", ending, 0f, -5f, 0f);
			foreach (AnimalType type in Types)
			{
				AirportAnimalEnd animal = Small(Animals.Animal<AirportAnimalEnd>(type, waiting, 0f, 0f, 0f));
				animal.isTallAnimal = type == AnimalType.Bear;
				script.available_airportAnimals.Add(animal);
			}
		}
	}
}
