/*
 * Builds the find luggage minigame's scene: four spawn points with sparks, entry and exit points
 * at the screen edges, a belt with seven named luggage and squirrel points, four off-screen
 * balloons, and Minigame2Step1 holding a suitcase prefab per luggage type, the customers, the
 * squirrel and the walker. Its shared parts feed the find item minigame too: Customers builds the
 * animal prefabs, AnimalScale sizes them on the walker, and EndAnimals builds the ending with a
 * spawn group for every possible number of animals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The find luggage minigame: batches of animals walk up to the spawn points and each shows in
	/// its balloon the suitcase it wants; suitcases (and once a sleeping squirrel) ride the belt
	/// through its named points; a suitcase dragged onto its animal is taken away. Built, as every
	/// minigame, for the step manager's camera (orthographic size 1: the screen is 2 units high).
	/// Also the parts that the walking minigames share: the customers, the walker and the end
	/// animals.
	/// </summary>
	public static class ScenesFindLuggage
	{
		/// <summary>
		/// Used by both walkers and by EndAnimals' groups, so customers in both minigames and at
		/// the ending have the same size.
		/// </summary>
		public const float AnimalScale = 0.3f;

		/// <summary>
		/// Belt points in order from left to right; their count sets the spacing between them.
		/// </summary>
		static readonly string[] BeltPoints = { "startpoint", "secondpoint", "thirdpoint", "fourthpoint", "fifthpoint", "sixthpoint", "lastpoint" };

		[Scene("minigame2findluggage")]
		static void FindLuggage()
		{
			GameObject step = Build.Object("Minigame2Step1", null);
			GameStepInfo info = step.AddComponent<GameStepInfo>();
			info.camera = Build.Camera("StepCamera", step, 0f, 0f, 1f, 0f, true);

			GameObject points = Build.Object("SpawnPoints", step);
			for (int i = 0; i < 4; i++)
			{
				// Spawn points at x -0.96, -0.32, 0.32 and 0.96; the box is raised by 0.24 so it
				// covers the animal standing on the point rather than being centred on its feet.
				GameObject point = Build.Object("SpawnPoint" + i, points, -0.96f + i * 0.64f, 0.05f, 0f);
				Build.Box(point, 0.45f, 0.55f).center = new Vector3(0f, 0.24f, 0f);
				point.AddComponent<AnimalPoint>();
				GameObject sparks = Build.Object("AreaSparks", point, 0f, 0.24f, -0.5f);
				Build.Sound("SparksSound", sparks, 1f);
				Build.Object("SparksParticles", sparks).AddComponent<ParticleSystem>().playOnAwake = false;
				sparks.AddComponent<AreaSparks>();
			}
			// Entry and exit points at x -1.7 and 1.7, level with the spawn points, so animals
			// walk straight across.
			Build.Point("animalin", null, -1.7f, 0.05f, 0f);
			Build.Point("animalout", null, 1.7f, 0.05f, 0f);

			GameObject belt = Build.Object("LuggageBand", null, 0f, -0.5f, 0.2f);
			Build.Sprite(belt, "LuggageBand", 2.8f, 0.45f);
			Build.Box(belt, 2.8f, 0.45f);
			belt.AddComponent<LuggageBand>();
			Build.Sound("LuggageBandSound", null, 2f).loop = true;
			for (int i = 0; i < BeltPoints.Length; i++)
			{
				// Spreads the points evenly over 3.2 units: with seven points each step is 3.2 / 6
				// ≈ 0.533, from x -1.6 to 1.6.
				float x = -1.6f + i * (3.2f / (BeltPoints.Length - 1));
				Build.Point("luggage_" + BeltPoints[i], null, x, -0.5f, -0.1f);
				// Squirrel points are 0.05 higher than the luggage points and sit at z 0.1 instead
				// of -0.1.
				Build.Point("squirrel_" + BeltPoints[i], null, x, -0.45f, 0.1f);
			}
			Build.Object("luggages", null);

			// Parked at y 5, above the screen, until a balloon is needed.
			GameObject balloons = Build.Object("balloons", null, 0f, 5f, -1f);
			for (int i = 0; i < 4; i++)
			{
				GameObject balloon = Build.Object("LuggageBalloon" + i, balloons);
				Build.Sprite(balloon, "LuggageBalloon", 0.9f, 0.8f);
				List<object> clips = new List<object>();
				// One single-frame clip named after each luggage type, so the icon can show any
				// suitcase by its type's name.
				foreach (string type in Enum.GetNames(typeof(LuggageType)))
				{
					clips.AddRange(new object[] { type, 1, 1f, false });
				}
				Build.AnimatedSprite(Build.Object("iconsprite", balloon, 0f, 0.05f, -0.05f), 0.6f, 0.5f, clips.ToArray());
				balloon.AddComponent<LuggageAnimalBalloon>();
			}

			Build.Object("DifficultyHandler", null).AddComponent<DifficultyHandler>();
			Build.Object("LuggageHandler", null).AddComponent<LuggageHandler>();

			Minigame2Step1 game = step.AddComponent<Minigame2Step1>();
			game.luggages = new List<Luggage>();
			// One suitcase prefab per enum value, in the enum's order.
			foreach (LuggageType type in Enum.GetValues(typeof(LuggageType)))
			{
				game.luggages.Add(Suitcase(type));
			}
			game.animalDesiredLuggages = new List<Luggage>();
			game.animals = Customers();
			game.spawnedAnimals = new List<AirportAnimal>();
			game.squirrelPrefab = Squirrel();
			game.animalWalkerPrefab = Walker();

			EndAnimals();
			Minigames.Tester();
		}

		static Luggage Suitcase(LuggageType type)
		{
			// Types ending in "_small" get a 0.22 by 0.18 suitcase; all others 0.3 by 0.25.
			bool small = type.ToString().EndsWith("_small");
			float width = small ? 0.22f : 0.3f;
			float height = small ? 0.18f : 0.25f;
			GameObject go = Build.Object("Luggage_" + type, null);
			Build.Sprite(go, type.ToString(), width, height);
			Build.Trigger(go, width, height);
			// The kinematic rigidbody lets the trigger report contacts while the suitcase moves
			// only when dragged or set.
			go.AddComponent<Rigidbody>().isKinematic = true;
			go.AddComponent<Drag>();
			// The shadow sits on the bottom edge: for a small suitcase at y -0.09, for a big one
			// at -0.125.
			Build.Sprite("Shadow", go, 0f, -height * 0.5f, 0.05f, width, 0.05f);
			Build.Sound("GiveWrongLuggageSound", go, 0.6f);
			Build.Sound("PickupFromConveyorSound", go, 0.3f);
			Luggage luggage = go.AddComponent<Luggage>();
			luggage.luggageType = type;
			return Host.Prefab(luggage);
		}

		static Squirrel Squirrel()
		{
			GameObject go = Build.Object("Squirrel", null);
			Build.Box(go, 0.3f, 0.25f);
			go.AddComponent<UnityInputDetectorBehaviour>();
			GameObject headContainer = Build.Object("headcontainer", go, 0.1f, 0.08f, -0.01f);
			Build.Animation(headContainer, "SquirrelHeadSleeping", 2f);
			GameObject head = Build.Sprite("head", headContainer, 0f, 0f, 0f, 0.12f, 0.12f).gameObject;
			GameObject bubbleContainer = Build.Object("bubblecontainer", head, 0.08f, 0.08f, 0f);
			Build.Animation(bubbleContainer, "SquirrelBubble", 2f);
			Build.Sprite("bubble", bubbleContainer, 0f, 0f, 0f, 0.08f, 0.08f);
			Build.Sprite("body", go, 0f, 0f, 0f, 0.3f, 0.2f);
			tk2dAnimatedSprite squirrel = Build.AnimatedSprite(Build.Object("squirrelanimatedsprite", go), 0.3f, 0.25f,
				"preshock", 4, 8f, true, "shock", 4, 8f, true, "running", 4, 12f, false);
			// The shock and running sprite starts hidden.
			squirrel.renderer.enabled = false;
			Build.AnimatedSprite(Build.Object("bubbleanimatedsprite", go, 0.15f, 0.15f, -0.01f), 0.1f, 0.1f, "bubblesnap", 3, 10f, true);
			Build.Sound("FreakOutSound", go, 1f);
			Build.Sound("SleepingSound", go, 2f).loop = true;
			Build.Sound("SurpriseSound", go, 0.5f);
			return Host.Prefab(go.AddComponent<Squirrel>());
		}

		/// <summary>
		/// The walker that carries a customer along, scaling it to the minigame's size.
		/// </summary>
		static AnimalWalkScript Walker()
		{
			GameObject go = Build.Object("AnimalWalker", null);
			Build.Object("AnimalWalkPoint", go);
			AnimalWalkScript walker = go.AddComponent<AnimalWalkScript>();
			walker.scaleAnimal = true;
			walker.scaleValue = AnimalScale;
			return Host.Prefab(walker);
		}

		/// <summary>
		/// A prefab of every animal, with the happy arms clip that their moods play.
		/// </summary>
		internal static List<AirportAnimal> Customers()
		{
			List<AirportAnimal> animals = new List<AirportAnimal>();
			foreach (AnimalType type in Enum.GetValues(typeof(AnimalType)))
			{
				// None is not an animal and gets no prefab.
				if (type != AnimalType.None)
				{
					AirportAnimal animal = Animals.Animal<AirportAnimal>(type, null, 0f, 0f, 0f);
					Build.Animation(animal.transform.Find("Animal/Arms").gameObject, "HappyArms", 0.5f).playAutomatically = false;
					// Coon and Monkey want small luggage; every other type wants big luggage.
					animal.animalLuggageGroup = type == AnimalType.Coon || type == AnimalType.Monkey ? LuggageGroup.Small : LuggageGroup.Big;
					animals.Add(Host.Prefab(animal));
				}
			}
			return animals;
		}

		/// <summary>
		/// The end of a minigame: the screen darkens, the animals that played line up in the spawn
		/// group of their number, and lights turn behind them.
		/// </summary>
		internal static void EndAnimals()
		{
			GameObject end = Build.Object("EndAnimals", null, 0f, 0f, -5f);
			Build.Animation(end, "EndAnimalsShow", 2f, 1f, "OnAnimalsShowed", 2f, "OnAnimalsHidden").playAutomatically = false;
			GameObject objects = Build.Object("Objects", end);
			Build.Sprite("Lights", objects, 0f, 0.2f, 0.2f, 2f, 2f);
			GameObject groups = Build.Object("SpawnGroups", objects, 0f, -0.5f, 0f);
			// Groups and the waiting animals are scaled to AnimalScale, so a local gap of 1.4
			// between spawn positions becomes 0.42 on screen.
			groups.transform.localScale = new Vector3(AnimalScale, AnimalScale, 1f);
			GameObject holder = Build.Object("Animals", objects, 0f, -5f, 0f);
			holder.transform.localScale = new Vector3(AnimalScale, AnimalScale, 1f);

			List<AirportAnimalEnd> animals = new List<AirportAnimalEnd>();
			foreach (AnimalType type in Enum.GetValues(typeof(AnimalType)))
			{
				if (type == AnimalType.None)
				{
					continue;
				}
				// Waiting animals stand 1.5 apart, far below the screen at y -5, until the ending
				// moves them.
				AirportAnimalEnd animal = Animals.Animal<AirportAnimalEnd>(type, holder, animals.Count * 1.5f, 0f, 0f);
				Build.Animation(animal.transform.Find("Animal/Arms").gameObject, "HappyArms", 0.5f).playAutomatically = false;
				// Only the Elephant counts as tall.
				animal.isTallAnimal = type == AnimalType.Elephant;
				animals.Add(animal);
				// One spawn group per possible number of animals, from 1 up to the count of animal
				// types.
				int count = animals.Count;
				GameObject group = Build.Object("SpawnGroup" + count, groups);
				group.AddComponent<EndAnimalSpawnGroup>().amountAnimalsRequired = count;
				for (int i = 0; i < count; i++)
				{
					// Positions are centred on x 0: with 3 animals at -1.4, 0 and 1.4, with 4 at
					// -2.1, -0.7, 0.7 and 2.1. Each later position is 0.01 nearer the camera.
					GameObject position = Build.Object("SpawnPos" + i, group, (i - (count - 1) * 0.5f) * 1.4f, 0f, -0.01f * i);
					// The tall animal goes to position count / 2: the middle one for 3, the right
					// of the middle two for 4.
					position.AddComponent<EndAnimalSpawnPos>().preferTallAnimal = i == count / 2;
				}
			}

			GameObject mask = Build.Object("DarkMask", end, 0f, 0f, 0.5f);
			Build.Sprite(mask, "DarkMask", 2.7f, 2f);
			Build.Animation(mask, "DarkMaskFadeIn", 0.5f, 0.5f, "OnFadedIn").playAutomatically = false;
			mask.AddComponent<EndDarkMask>();

			GameObject particles = Build.Object("EndParticles", end, 0f, 0f, -0.5f);
			Build.Object("Particles", particles).AddComponent<ParticleSystem>().playOnAwake = false;
			Build.Sound("EndSound", particles, 2f);
			particles.AddComponent<EndParticles>();

			end.AddComponent<EndCustomAnimalsScript>().available_airportAnimals = animals;
		}
	}
}
