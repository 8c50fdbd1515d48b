/*
 * Builds the airport hub scene and the home button scene from placeholder objects. The hub is a
 * camera, a swipe container and one wide content object holding every station, prop and sky
 * element, so they all scroll together. The hub's Airport script gets a prefab of every animal
 * type and two bag prefabs. Stations are built first, so the entrance can be handed the passport
 * queue station as the place where newcomers go.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The airport hub and the home button that the loader adds to it. The hub's content scrolls
	/// sideways in its swipe container: the entrance with the door and its panda, the security
	/// check (the starting station, in the middle of the screen at first) with the passport queue
	/// that new animals walk to, then the other stations and the scenery; clouds and planes in the
	/// sky.
	/// </summary>
	public static class ScenesAirport
	{
		/// <summary>
		/// Where each animal minigame's station stands in the content, with its number of animal
		/// points; the security check sends its animal to the minigame as the big animal.
		/// </summary>
		static readonly object[] AnimalStations =
		{
			MinigameType.MiniGame7SecurityCheck, 6f, 1,
			MinigameType.MiniGame3PassportQueue, 9.5f, 3,
			MinigameType.MiniGame2FindLuggage, 14f, 2,
			MinigameType.MiniGame1CarSeats, 22f, 2,
			MinigameType.MiniGame9Maze, 26f, 2,
			MinigameType.MiniGame10Phone, 30f, 1,
			MinigameType.MiniGame11FindItem, 34f, 2
		};

		/// <summary>
		/// Registered by name through the Scene attribute and built when that scene loads.
		/// </summary>
		[Scene("airport")]
		static void Airport()
		{
			// Orthographic size 3.84 gives a view 7.68 high, the height of the swipe and content
			// colliders below; the swipe box's 10.24 width makes a 4:3 screen.
			Build.Camera("Main Camera", null, 0f, 0f, 3.84f, 0f, true);
			GameObject airport = Build.Object("Airport", null);
			Build.Sound("clickingSound", airport, 0.3f);

			GameObject swipe = Build.Object("SwipeContainer", airport);
			// Centre z 2 puts this collider farther from the camera (at z -10) than the station
			// colliders, which sit between z 0 and 0.5.
			Build.Box(swipe, 10.24f, 7.68f).center = new Vector3(0f, 0f, 2f);
			swipe.AddComponent<UnityInputDetectorBehaviour>();
			swipe.AddComponent<AirportSwipeContainer>().fitCamera = true;
			GameObject content = Build.Object("contentcontainer", swipe);
			// 47 wide centred at x 22, so the content spans roughly x -1.5 to 45.5, which takes in
			// every station from 2.5 to 42.
			BoxCollider contentBox = Build.Box(content, 47f, 7.68f);
			contentBox.center = new Vector3(22f, 0f, 2f);
			Build.Sprite("Background", content, 22f, 0f, 3f, 47f, 7.68f);

			Dictionary<MinigameType, AirportAnimalMinigame> stations = new Dictionary<MinigameType, AirportAnimalMinigame>();
			// Reads the table three entries at a time, so i 0 gives the security check at x 6 with
			// 1 point. Its entries are unboxed, so a position written as 6 instead of 6f would
			// throw InvalidCastException. A repeated type would overwrite the earlier station in
			// the dictionary.
			for (int i = 0; i < AnimalStations.Length; i += 3)
			{
				AirportAnimalMinigame station = AnimalStation(content, (MinigameType)AnimalStations[i], (float)AnimalStations[i + 1], (int)AnimalStations[i + 2]);
				stations[station.minigameType] = station;
			}
			// Set after the loop because the table holds no flag.
			stations[MinigameType.MiniGame7SecurityCheck].usesBigAnimal = true;

			Entrance(content, stations[MinigameType.MiniGame3PassportQueue]);
			SecurityPanda(content, 7.4f);
			LuggageCar(content, 18f);
			Standalone(content, MinigameType.MiniGame5FlightControl, 38f);
			ControlTower(content, 39.5f);
			Standalone(content, MinigameType.MiniGame6WashPlane, 42f);
			// Sits at x 42, the same position as the wash plane station, 0.5 up.
			GameObject washingPlane = Build.Object("WashingPlane", content, 42f, 0.5f, -0.5f);
			Build.Sprite(washingPlane, "WashingPlane", 3f, 1.2f);
			Build.Animation(washingPlane, "WashingPlaneAnimation", 3f).playAutomatically = false;
			washingPlane.AddComponent<AirportWashingPlane>();

			InformationBoard(content, 4.5f);
			Speakers(content, airport, 10.8f, 24f);
			// Its particles start switched off.
			GameObject icon = Build.Object("CollectionIcon", content, 8f, 2.8f, -1f);
			Build.Sprite(icon, "CollectionIcon", 1f, 1f);
			Build.Box(icon, 1f, 1f);
			icon.AddComponent<UnityInputDetectorBehaviour>();
			Build.Object("IconParticles", icon).AddComponent<ParticleSystem>().playOnAwake = false;
			icon.AddComponent<AirportCollectionIcon>();
			Sky(content);

			Airport hub = airport.AddComponent<Airport>();
			// Every AnimalType but None becomes a prefab at full size. Unlike
			// MinigameParts.Animal, their positions are not scaled down. Hippo, Cow, Bear and
			// Elephant carry big luggage, and every other type small.
			foreach (AnimalType type in System.Enum.GetValues(typeof(AnimalType)))
			{
				if (type != AnimalType.None)
				{
					AirportAnimal animal = Animals.Animal<AirportAnimal>(type, null, 0f, 0f, 0f);
					// Added before the prefab is made, so the HappyArms clip is part of it.
					Build.Animation(animal.transform.Find("Animal/Arms").gameObject, "HappyArms", 0.5f).playAutomatically = false;
					Host.Prefab(animal);
					bool big = type == AnimalType.Hippo || type == AnimalType.Cow || type == AnimalType.Bear || type == AnimalType.Elephant;
					animal.animalLuggageGroup = big ? LuggageGroup.Big : LuggageGroup.Small;
					hub.animalPrefabs.Add(animal);
				}
			}
			// BigBag is 0.7 wide and 0.56 high with its hold point 0.28 up; SmallBag is 0.45 by
			// 0.36 with its hold point at 0.18.
			hub.animalBagPrefabs.Add(Bag("BigBag", LuggageGroup.Big, 0.7f));
			hub.animalBagPrefabs.Add(Bag("SmallBag", LuggageGroup.Small, 0.45f));
		}

		static AirportAnimalMinigame AnimalStation(GameObject content, MinigameType type, float x, int points)
		{
			// Station objects are named after their minigame type, and so are their placeholder
			// sprites.
			GameObject go = Build.Object(type.ToString(), content, x, -1.2f, 0f);
			Build.Sprite(go, type.ToString(), 2.4f, 3f);
			// Centre z 0.5 puts the station's collider just behind its sprite but still in front
			// of the swipe container's.
			Build.Box(go, 2.4f, 3f).center = new Vector3(0f, 0f, 0.5f);
			go.AddComponent<UnityInputDetectorBehaviour>();
			for (int i = 0; i < points; i++)
			{
				// Points are spread 0.8 apart around the centre: with 3 points, i gives x -0.8, 0
				// and 0.8 and z -0.2, -0.21 and -0.22, so each later point sits slightly nearer
				// the camera. A single point lands at x 0.
				Build.Object("AnimalPoint" + (i + 1), go, (i - (points - 1) * 0.5f) * 0.8f, -1f, -0.2f - 0.01f * i).AddComponent<AirportAnimalPoint>();
			}
			AirportAnimalMinigame station = go.AddComponent<AirportAnimalMinigame>();
			station.minigameType = type;
			return station;
		}

		/// <summary>
		/// Like an animal station, but its collider has no depth offset and it has no animal
		/// points.
		/// </summary>
		static AirportStandaloneMinigame Standalone(GameObject parent, MinigameType type, float x)
		{
			GameObject go = Build.Object(type.ToString(), parent, x, -1.2f, 0f);
			Build.Sprite(go, type.ToString(), 2.4f, 3f);
			Build.Box(go, 2.4f, 3f);
			go.AddComponent<UnityInputDetectorBehaviour>();
			AirportStandaloneMinigame minigame = go.AddComponent<AirportStandaloneMinigame>();
			minigame.minigameType = type;
			return minigame;
		}

		/// <summary>
		/// The door with the walks of a newcomer: outside to the door, then in to the destination
		/// station; the entrance panda beside it.
		/// </summary>
		static void Entrance(GameObject content, AirportAnimalMinigame destination)
		{
			GameObject door = Build.Object("Door", content, 2.5f, -0.9f, 0.2f);
			Build.Sprite(door, "Door", 1.4f, 2.6f);
			Build.Box(door, 1.4f, 2.6f);
			door.AddComponent<UnityInputDetectorBehaviour>();
			// A 2-second clip that calls OnDoorOpened at 0.8 s and OnDoorClosed at its end.
			Build.Animation(door, "DoorAnimation", 2f, 0.8f, "OnDoorOpened", 2f, "OnDoorClosed").playAutomatically = false;
			Build.Sound("doorOpenSound", door, 0.6f);
			Build.Sound("doorCloseSound", door, 0.6f);
			AirportDoor airportDoor = door.AddComponent<AirportDoor>();

			// The bringer sits at the content's origin, so its walk points are in content
			// positions: the outdoor walk starts at x -0.5 and heads to DoorFront at 1.7, and the
			// indoor walk starts at x 2.5, where the door is.
			GameObject bringer = Build.Object("AnimalBringer", content);
			AnimalWalkScript outdoor = Walker("OutdoorWalker", bringer, -0.5f);
			outdoor.moveDestination = Build.Point("DoorFront", bringer, 1.7f, -2.2f, -0.3f);
			AnimalWalkScript indoor = Walker("IndoorWalker", bringer, 2.5f);
			AirportAnimalBringer animalBringer = bringer.AddComponent<AirportAnimalBringer>();
			animalBringer.airportDoor = airportDoor;
			animalBringer.destinationMinigame = destination;
			animalBringer.outdoorWalker = outdoor;
			animalBringer.indoorWalker = indoor;

			// Placed at x 3.9, just right of the door.
			GameObject panda = Build.Object("EntrancePanda", content, 3.9f, -2.2f, -0.4f);
			Build.Box(panda, 0.8f, 1f);
			panda.AddComponent<UnityInputDetectorBehaviour>();
			Build.Sound("WoohooSound", panda, 1f);
			GameObject body = Build.Object("Panda", panda);
			Build.Sprite("Body", body, 0f, 0f, 0f, 0.8f, 1f);
			GameObject head = Build.Object("Head", body, 0f, 0.4f, -0.05f);
			// Three frames at 12 fps played once: a 0.25-second blink.
			Build.AnimatedSprite(Build.Object("Eyes", head), 0.4f, 0.15f, "blink", 3, 12f, true);
			GameObject mouth = Build.Object("Mouth", head, 0f, -0.1f, 0f);
			Build.Sprite("MouthNormalSprite", mouth, 0f, 0f, 0f, 0.2f, 0.1f);
			Build.Sprite("MouthSmilingSprite", mouth, 0f, 0f, 0f, 0.2f, 0.1f);
			GameObject hands = Build.Object("Hands", body, 0f, 0f, -0.1f);
			Build.Sprite("HandsDown", hands, 0f, -0.2f, 0f, 0.8f, 0.3f);
			GameObject handsUp = Build.Sprite("HandsUp", hands, 0f, 0.3f, 0f, 0.8f, 0.3f).gameObject;
			Build.Animation(handsUp, "HandsUpAnimation", 1f).playAutomatically = false;
			panda.AddComponent<AirportEntrancePanda>();
		}

		static AnimalWalkScript Walker(string name, GameObject parent, float x)
		{
			GameObject go = Build.Object(name, parent);
			// Every walk point and DoorFront share y -2.2 and z -0.3.
			Build.Point("AnimalWalkPoint", go, x, -2.2f, -0.3f);
			return go.AddComponent<AnimalWalkScript>();
		}

		static void SecurityPanda(GameObject content, float x)
		{
			// Placed at x 7.4, beside the security check station at x 6.
			GameObject panda = Build.Object("SecurityPanda", content, x, -2.1f, -0.4f);
			Build.Sprite(panda, "SecurityPanda", 0.8f, 1f);
			Build.Box(panda, 0.8f, 1f);
			panda.AddComponent<UnityInputDetectorBehaviour>();
			// The typing clip and the typing sound both last 1.5 s, and OnPandaAnimated fires at
			// the clip's end.
			Build.Animation(panda, "TypingAnimation", 1.5f, 1.5f, "OnPandaAnimated").playAutomatically = false;
			Build.Sound("TypingSound", panda, 1.5f);
			Build.AnimatedSprite(Build.Object("Eyes", panda, 0f, 0.4f, -0.05f), 0.4f, 0.15f, "blink", 3, 12f, true);
			panda.AddComponent<AirportSecurityPanda>();
		}

		/// <summary>
		/// The car rides in (its minigame can be tapped from then), waits, rides out.
		/// </summary>
		static void LuggageCar(GameObject content, float x)
		{
			GameObject car = Build.Object("LuggageCar", content, x, 0f, 0f);
			// A 4-second ride: OnCarArrived fires at 1.5 s and OnCarLeft at 4 s.
			Build.Animation(car, "LuggageCarAnimation", 4f, 1.5f, "OnCarArrived", 4f, "OnCarLeft").playAutomatically = false;
			// Made as a child at local x 0, so the minigame station moves with the car.
			Standalone(car, MinigameType.MiniGame4LuggageCar, 0f);
			car.AddComponent<AirportLuggageCar>();
		}

		static void ControlTower(GameObject content, float x)
		{
			// Placed at x 39.5, between flight control at 38 and wash plane at 42, and raised 1.5.
			GameObject tower = Build.Object("ControlTower", content, x, 1.5f, 0.5f);
			Build.Sprite(tower, "ControlTower", 1.2f, 4f);
			Build.Animation(tower, "TowerJump", 1f).playAutomatically = false;
			Build.Sound("towerjumpSound", tower, 1f);
			tower.AddComponent<AirportControlTower>();
		}

		static void InformationBoard(GameObject content, float x)
		{
			GameObject board = Build.Object("InformationBoard", content, x, 2.4f, -0.5f);
			Build.Box(board, 2f, 1f);
			board.AddComponent<UnityInputDetectorBehaviour>();
			GameObject sprites = Build.Object("InformationSprites", board);
			for (int i = 1; i <= 3; i++)
			{
				// The sprites stack at z -0.01, -0.02 and -0.03, so Information3 is nearest the
				// camera.
				Build.Sprite("Information" + i, sprites, 0f, 0f, -0.01f * i, 2f, 1f);
			}
			Build.Sound("clickDisplaySound", board, 0.3f);
			board.AddComponent<AirportInformationBoard>();
		}

		/// <summary>
		/// Speakers in the hall; the manager beside the hub holds the announcements they play.
		/// </summary>
		static void Speakers(GameObject content, GameObject airport, params float[] xs)
		{
			// One speaker at each x given, here 10.8 and 24.
			foreach (float x in xs)
			{
				GameObject speaker = Build.Object("Speaker", content, x, 3f, -0.5f);
				Build.Sprite(speaker, "Speaker", 0.6f, 0.6f);
				Build.Box(speaker, 0.6f, 0.6f);
				speaker.AddComponent<UnityInputDetectorBehaviour>();
				Build.Animation(speaker, "SpeakerAnimation", 1f).playAutomatically = false;
				speaker.AddComponent<AirportSpeaker>();
			}
			// Parented to the hub root rather than the content, so the announcements don't move
			// with the scrolled content.
			GameObject manager = Build.Object("SpeakersManager", airport);
			for (int i = 1; i <= 3; i++)
			{
				Build.Sound("Announcement" + i, manager, 3f);
			}
			manager.AddComponent<AirportSpeakersManager>();
		}

		static void Sky(GameObject content)
		{
			// Clouds at z 2.5 and planes at 2.4 sit in front of the background at z 3.
			GameObject clouds = Build.Object("Clouds", content, 0f, 0f, 2.5f);
			Build.Point("CloudSource", clouds, -7f, 0f, 0f);
			// Source at -7 and destination at 51 lie past both ends of the content's -1.5 to 45.5
			// span.
			Build.Point("CloudDestination", clouds, 51f, 0f, 0f);
			for (int i = 0; i < 4; i++)
			{
				// Four clouds at x 0, 13, 26 and 39; y alternates between 3.2 and 2.9 because of
				// the i % 2 term.
				GameObject cloud = Build.Object("Cloud", clouds, i * 13f, 3.2f - 0.3f * (i % 2), 0f);
				Build.Sprite(cloud, "Cloud", 2f, 0.8f);
				cloud.AddComponent<AirportCloud>();
			}
			clouds.AddComponent<AirportCloudController>();

			GameObject planes = Build.Object("FlyingPlanes", content, 0f, 0f, 2.4f);
			Build.Point("PlaneSource", planes, -7f, 0f, 0f);
			Build.Point("PlaneDestination", planes, 51f, 0f, 0f);
			for (int i = 0; i < 2; i++)
			{
				// Two planes, at x 5 with y 3.5 and at x 25 with y 3.1.
				GameObject plane = Build.Object("FlyingPlane", planes, 5f + i * 20f, 3.5f - 0.4f * i, 0f);
				Build.Sprite(plane, "FlyingPlane", 1.2f, 0.5f);
				Build.Animation(plane, "PlaneTurn", 1f).playAutomatically = false;
				plane.AddComponent<AirportFlyingPlane>();
			}
			planes.AddComponent<AirportFlyingPlaneController>();
		}

		static AirportAnimalBag Bag(string name, LuggageGroup group, float size)
		{
			// Built at the scene root with no parent, then returned as a prefab.
			GameObject bag = Build.Object(name, null);
			Build.Sprite(bag, name, size, size * 0.8f);
			Build.Point("HoldPoint", bag, 0f, size * 0.4f, 0f);
			AirportAnimalBag script = bag.AddComponent<AirportAnimalBag>();
			script.luggageGroup = group;
			return Host.Prefab(script);
		}

		/// <summary>
		/// The button at the top left that goes back to the intro, with its own camera.
		/// </summary>
		[Scene("homeButton")]
		static void HomeButton()
		{
			GameObject root = Build.Object("HomeButton", null);
			// Depth 3 and not main, so this camera draws over the hub camera while Camera.main
			// stays the hub's camera.
			Build.Camera("ButtonCamera", root, 0f, 0f, 3.84f, 3f, false);
			// y 3.2 keeps the button inside the 3.84 half-height of the view, and z -7 places it 3
			// units in front of its camera.
			GameObject button = Build.Object("Button", root, 0f, 3.2f, -7f);
			Build.Sprite(button, "HomeButton", 1f, 1f);
			Build.Box(button, 1f, 1f);
			button.AddComponent<UnityInputDetectorBehaviour>();
			Build.Sound("ClickSound", root, 0.3f);
			root.AddComponent<HomeButton>();
		}
	}
}
