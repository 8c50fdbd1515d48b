/*
 * Plays the passport queue minigame: step one lines the animals up, and step two stamps each
 * passport. QueueUp drags every animal onto the line and waits until its feet reach the next spot
 * by spot_ID, returning the queue order. The stamping test expects the passports in that same
 * order. OpenPassport waits for an open passport at the desk's show location, StampOf finds a
 * stamp by kind, and Stamped reads whether the stamp sprite renders.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class PassportQueueTests
	{
		/// <summary>
		/// The array holds every live object of type T, in the order FindObjectsOfType gives.
		/// </summary>
		static T[] All<T>() where T : Object
		{
			return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		/// <summary>
		/// Step one as a child plays it: each animal is dragged from its container onto the line and
		/// walks to the next numbered spot. Gives the animals in queue order.
		/// </summary>
		static List<AnimalType> QueueUp()
		{
			Play.Start("minigame3passportqueue");
			Host.Run(1.5f);
			Vector3 line = Play.Find<EnterLineCollider>().transform.position;
			// Spots are sorted by spot_ID, so the nth queued animal is expected at the nth spot.
			AnimalSpot[] spots = All<AnimalSpot>().OrderBy(s => s.spot_ID).ToArray();
			List<AnimalType> queued = new List<AnimalType>();
			foreach (Minigame3AnimalContainer container in All<Minigame3AnimalContainer>())
			{
				AirportAnimal animal = container.GetAnimal();
				// queued.Count is both the number placed so far and the index of the free spot.
				// The first animal goes to the lowest ID, the second to the next.
				Transform spot = spots[queued.Count].transform;
				Play.Drag(animal, line);
				// The animal's position plus its bottom offset is where its feet stand. Within
				// 0.01 units counts as arrived.
				Play.Until(() => (animal.transform.position + animal.GetBottomPoint() - spot.position).magnitude < 0.01f, 3f, animal.animalType + " on spot " + queued.Count);
				queued.Add(animal.animalType);
			}
			return queued;
		}

		[Fact]
		public void AStationWithTwoAnimalsOfAKindBringsOneOfThem()
		{
			// Two cows at the station must still give ScenesPassportQueue.Places animals, with
			// only one cow among them.
			Play.StartFromStation(MinigameType.MiniGame3PassportQueue, AnimalType.Cow, AnimalType.Cow);
			Host.Run(1.5f);
			Play.NoExceptions();
			AirportAnimal[] animals = All<Minigame3AnimalContainer>().Select(c => c.GetAnimal()).ToArray();
			Assert.Equal(ScenesPassportQueue.Places, animals.Length);
			Assert.Single(animals, a => a.animalType == AnimalType.Cow);
		}

		/// <summary>
		/// The passport that has slid onto the desk and is open, once there is one.
		/// </summary>
		static Passport OpenPassport()
		{
			Transform show = Play.Find<Minigame3Step2>().transform.Find("Passports/Locations/ShowLocation");
			Passport open = null;
			// Both the show position and an enabled collider are required, so a passport still
			// sliding in does not count.
			Play.Until(() => (open = All<Passport>().FirstOrDefault(p => p.transform.position == show.position && p.GetComponentInChildren<PassportCollider>().collider.enabled)) != null, 10f, "an open passport on the desk");
			return open;
		}

		static Stamp StampOf(StampType kind)
		{
			return All<Stamp>().First(s => s.stamptype == kind);
		}

		static bool Stamped(Passport passport)
		{
			return passport.transform.Find("PassportCollider/StampedSprite").renderer.enabled;
		}

		[Fact]
		public void AnimalsQueueUpAndEachPassportIsStampedToTheEnd()
		{
			List<AnimalType> queued = QueueUp();

			foreach (AnimalType type in queued)
			{
				Passport passport = OpenPassport();
				Assert.Equal(type, passport.animaltype);
				// Each passport names the stamp kind it needs.
				Play.Drag(StampOf(passport.stamptype), passport.transform.position);
				Play.Until(() => Stamped(passport), 2f, type + "'s passport stamped");
			}

			Play.Until(() => Host.log.Contains(Minigames.StepsListener.Completed), 15f, "the end of the steps");
			// Every queued animal must end placed.
			Assert.Equal(queued.Count, All<AirportAnimalEnd>().Count(a => a.isPlaced));
			Assert.Contains("NOW!", Host.log);
			Play.NoExceptions();
		}

		[Fact]
		public void AWrongStampShakesAndStampsNothingAndEveryThirdMistakeShakesTheRightOne()
		{
			QueueUp();
			Passport passport = OpenPassport();
			Stamp right = StampOf(passport.stamptype);
			// wrong holds every stamp but the right one, and the test uses three of them.
			Stamp[] wrong = All<Stamp>().Where(s => s != right).ToArray();
			Vector3 start = wrong[0].transform.position;

			// A wrong stamp plays its shake sound and tilts, then goes back to its start with its
			// collider on again.
			Play.Drag(wrong[0], passport.transform.position);
			Assert.True(wrong[0].transform.Find("ShakeSound").GetComponent<AudioSource>().isPlaying);
			Assert.NotEqual(Quaternion.identity, wrong[0].transform.localRotation);
			Play.Until(() => wrong[0].transform.position == start && wrong[0].collider.enabled, 3f, "the wrong stamp back in the sidebar");
			Assert.False(Stamped(passport));

			// After a second mistake the right stamp stays still. A third one, only pressed and
			// held for three frames, already shakes it.
			Play.Tap(wrong[1]);
			Host.Run(0.5f);
			Assert.Equal(Quaternion.identity, right.transform.localRotation);
			Host.PointerDown(Play.ScreenOf(wrong[2].transform.position));
			Host.Frames(3);
			Assert.NotEqual(Quaternion.identity, right.transform.localRotation);
			Host.PointerUp();
			Host.Run(1f);

			Play.Drag(right, passport.transform.position);
			Play.Until(() => Stamped(passport), 2f, "the passport stamped by the right stamp");
			Play.NoExceptions();
		}
	}
}
