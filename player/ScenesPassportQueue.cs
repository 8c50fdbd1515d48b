/*
 * Builds the passport queue scene as two camera-separated steps under the minigame tester, then
 * adds the shared end animals. Each step root gets a GameStepInfo id, 0 or 1, and its own camera.
 * Step one holds the line, the walkers, the numbered spots, the desk and the containers; step two
 * holds the passports, the stamps and the queue. Places sets how many walkers, spots, containers
 * and line positions are made, and step one's load limit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The passport queue minigame. Step one: the child drags the animals from their containers
	/// onto the queue line, and each walks to the next numbered spot. Step two: the desk shows the
	/// passport of the animal in front, the child drags the stamp of its kind onto it, and the queue
	/// moves up; then the end scene.
	/// </summary>
	public static class ScenesPassportQueue
	{
		/// <summary>
		/// Three places. Raising this adds walkers, spots, containers and line positions, and
		/// raises step one's load limit.
		/// </summary>
		public const int Places = 3;

		/// <summary>
		/// The kind of stamp each animal's passport takes, in the order of MinigameParts.AllAnimals.
		/// </summary>
		public static readonly StampType[] PassportStamps =
		{
			StampType.Circle, StampType.Square, StampType.Triangle, StampType.Star, StampType.Circle, StampType.Square
		};

		[Scene("minigame3passportqueue")]
		static void PassportQueue()
		{
			Minigames.Tester();
			StepOne();
			StepTwo();
			ScenesFindLuggage.EndAnimals();
		}

		static void StepOne()
		{
			// Step one sits at x -5, apart from step two at the origin, so each camera frames only
			// its own step.
			GameObject step = Build.Object("Step1", null, -5f, 0f, 0f);
			GameStepInfo info = step.AddComponent<GameStepInfo>();
			info.id = 0;
			info.camera = Build.Camera("step1camera", step, 0f, 0f, 1f, 0f, false);
			Build.Sprite("Floor", step, 0f, 0f, 2f, 2.7f, 2f);

			GameObject background = Build.Object("Background", step);
			GameObject line = Build.Object("Line", background, 0.6f, -0.65f, 1f);
			Build.Sprite(line, "QueueLine", 1.3f, 0.1f);
			MinigameParts.Sparks("LineSparks", line, 0f, 0f, -0.1f);

			GameObject enter = Build.Object("EnterLineCollider", step, 0.1f, -0.45f, 0f);
			Build.Trigger(enter, 0.3f, 0.5f);
			enter.AddComponent<EnterLineCollider>();
			// One walker per place, each a child of the line's entry trigger.
			for (int i = 0; i < Places; i++)
			{
				GameObject walker = Build.Object("AnimalWalker" + i, enter, 0f, -0.2f, 0f);
				Build.Object("AnimalWalkPoint", walker);
				walker.AddComponent<AnimalWalkScript>();
			}

			GameObject spots = Build.Object("Spots", step);
			for (int i = 0; i < Places; i++)
			{
				// Spots run right to left toward the desk: i 0, 1, 2 give x 1.15, 0.85, 0.55. Spot
				// 0 is nearest the desk at 1.05.
				Build.Object("AnimalSpot" + i, spots, 1.15f - i * 0.3f, -0.65f, 0f).AddComponent<AnimalSpot>().spot_ID = i;
			}

			GameObject desk = Build.Object("PandaDesk", step, 1.05f, 0.45f, 0f);
			Build.Sprite(desk, "PandaDesk", 0.5f, 0.6f);
			Build.Trigger(desk, 0.5f, 0.6f);
			desk.AddComponent<PandaDesk>();

			Build.Object("AnimalDragLimit", step, 0f, 0.35f, 0f).AddComponent<AnimalDragLimit>();

			GameObject containers = Build.Object("AnimalContainers", step);
			for (int i = 0; i < Places; i++)
			{
				// Containers go left to right from x -1.15 in 0.35 steps: -1.15, -0.8, -0.45.
				GameObject container = Build.Object("AnimalContainer" + i, containers, -1.15f + i * 0.35f, -0.7f, 0f);
				Build.Sound("OnAnimalTouchedSound", container, 1f);
				Build.Sound("OnAnimalReleasedSound", container, 0.5f);
				container.AddComponent<Minigame3AnimalContainer>();
			}

			Minigame3Step1 script = step.AddComponent<Minigame3Step1>();
			// Gets one entry per animal in AllAnimals. Each LuggageGroup in the new array is left
			// at the enum's default value.
			script.loadable_animals = MinigameParts.Prefabs(new LuggageGroup[MinigameParts.AllAnimals.Length]);
			script.animalsLoadLimit = Places;
		}

		static void StepTwo()
		{
			GameObject step = Build.Object("Step2", null);
			GameStepInfo info = step.AddComponent<GameStepInfo>();
			info.id = 1;
			info.camera = Build.Camera("step2camera", step, 0f, 0f, 1f, 0f, false);
			Build.Sprite("Floor", step, 0f, 0f, 2f, 2.7f, 2f);
			Build.Sprite("Desk", step, -0.2f, 0.2f, 1f, 0.9f, 0.7f);

			GameObject passports = Build.Object("Passports", step);
			GameObject locations = Build.Object("Locations", passports);
			Transform hide = Build.Point("HideLocation", locations, -2.2f, 0.25f, 0f);
			Build.Point("StartLocation", locations, -0.2f, -1.6f, 0f);
			Build.Point("ShowLocation", locations, -0.2f, 0.25f, 0f);
			for (int i = 0; i < MinigameParts.AllAnimals.Length; i++)
			{
				// Each passport starts at HideLocation's local x and y.
				GameObject go = Build.Object("Passport" + MinigameParts.AllAnimals[i], passports, hide.localPosition.x, hide.localPosition.y, 0f);
				Build.Sound("PassportSlideSound", go, 0.5f);
				GameObject area = Build.Object("PassportCollider", go);
				Build.Trigger(area, 0.5f, 0.4f);
				area.AddComponent<PassportCollider>();
				Build.Sprite("UnStampedSprite", area, 0f, 0f, 0f, 0.5f, 0.4f);
				// The stamped look stays hidden, so a passport first shows unstamped.
				Build.Sprite("StampedSprite", area, 0f, 0f, 0f, 0.5f, 0.4f).renderer.enabled = false;
				Passport passport = go.AddComponent<Passport>();
				passport.animaltype = MinigameParts.AllAnimals[i];
				// PassportStamps is read with the same index as AllAnimals, so it needs at least
				// as many entries. If it is shorter, this throws IndexOutOfRangeException.
				passport.stamptype = PassportStamps[i];
			}

			GameObject sidebar = Build.Object("Sidebar", step, 1.1f, 0f, 0f);
			// One stamp per kind, stacked down the sidebar at y 0.6, 0.2, -0.2 and -0.6. Several
			// passports can share a kind.
			StampType[] kinds = { StampType.Circle, StampType.Square, StampType.Triangle, StampType.Star };
			for (int i = 0; i < kinds.Length; i++)
			{
				Stamp(kinds[i], sidebar, -0.25f, 0.6f - i * 0.4f);
			}

			Build.Point("MoveOutPosition", step, 1.6f, -0.65f, 0f);
			GameObject queue = Build.Object("Queue", step);
			for (int i = 0; i < Places; i++)
			{
				// Queue places run leftward from the desk: i 0, 1, 2 give x -0.45, -0.8, -1.15.
				// Place 0 is at the front.
				GameObject place = Build.Object("LinePosition" + i, queue, -0.45f - i * 0.35f, -0.65f, 0f);
				GameObject walker = Build.Object("AnimalWalker", place);
				Build.Object("AnimalWalkPoint", walker);
				walker.AddComponent<AnimalWalkScript>();
				place.AddComponent<LinePosition>().queue_number = i;
			}

			step.AddComponent<Minigame3Step2>().mistakesLimit = 3;
		}

		/// <summary>
		/// A stamp the child drags: its head ("Stamp") carries the collider that meets passports, and
		/// its clip presses the head down (PlayStampSound, OnStampHit).
		/// </summary>
		static void Stamp(StampType kind, GameObject sidebar, float x, float y)
		{
			GameObject go = Build.Object("Stamp" + kind, sidebar, x, y, 0f);
			Build.Box(go, 0.3f, 0.3f);
			Build.Sprite("Handle", go, 0f, 0.05f, 0f, 0.2f, 0.25f);
			Build.Sound("StampSound", go, 0.3f);
			Build.Sound("ShakeSound", go, 0.5f);
			Build.Sound("PickupSound", go, 0.3f);
			GameObject head = Build.Object("Stamp", go, 0f, -0.1f, 0.2f);
			Build.Sprite(head, "StampHead" + kind, 0.2f, 0.1f);
			Build.Trigger(head, 0.2f, 0.1f);
			// Unity raises trigger events only when one of the colliders has a rigidbody. Making
			// it kinematic keeps physics from moving the head, so it follows the dragged stamp.
			head.AddComponent<Rigidbody>().isKinematic = true;
			head.AddComponent<StampCollider>();
			MinigameParts.Sparks("PoofSparks", head, 0f, -0.05f, -0.1f);
			// Automatic play is off, so the press runs only when code starts the clip.
			Build.Animation(go, "StampDown", 0.6f, 0.2f, "PlayStampSound", 0.3f, "OnStampHit").playAutomatically = false;
			go.AddComponent<Drag>();
			go.AddComponent<Stamp>().stamptype = kind;
		}
	}
}
