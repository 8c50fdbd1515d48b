/*
 * Plays the find luggage minigame by reading each waiting animal's balloon icon and dragging the
 * matching suitcase from the belt. Waiting pairs each animal whose balloon is rendered with the
 * clip name its icon plays. OnBelt keeps suitcases with an enabled collider that lie over the belt
 * and on screen, filtered by their sprite name. The long test serves one animal per frame until
 * the steps end, counting batch size and hand-outs. The station test checks which animals form the
 * first batch. The last test checks that a wrong suitcase is refused.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// The find luggage minigame, played as a child plays it: each waiting animal's balloon shows
	/// the suitcase it wants, and the child drags suitcases from the belt onto the animals.
	/// </summary>
	public class FindLuggageTests
	{
		/// <summary>
		/// The animals waiting with a balloon up, each with the name of the suitcase it shows.
		/// </summary>
		static List<KeyValuePair<AirportAnimal, string>> Waiting()
		{
			// Only balloons directly under an AirportAnimal count, and the wanted suitcase name is
			// the name of the icon's current clip.
			return Object.FindObjectsOfType(typeof(LuggageAnimalBalloon)).Cast<LuggageAnimalBalloon>()
				.Where(balloon => balloon.renderer.enabled && balloon.transform.parent.GetComponent<AirportAnimal>() != null)
				.Select(balloon => new KeyValuePair<AirportAnimal, string>(balloon.transform.parent.GetComponent<AirportAnimal>(),
					balloon.iconSprite.anim.clips[balloon.iconSprite.clipId].name)).ToList();
		}

		/// <summary>
		/// The suitcases riding the belt on screen, by the name of their sprite.
		/// </summary>
		static List<Luggage> OnBelt(System.Func<string, bool> shown)
		{
			Bounds belt = Play.Find<LuggageBand>().collider.bounds;
			return Object.FindObjectsOfType(typeof(Luggage)).Cast<Luggage>()
				.Where(luggage => luggage.collider.enabled && belt.Contains(new Vector3(luggage.transform.position.x, luggage.transform.position.y, belt.center.z)) && Mathf.Abs(luggage.transform.position.x) < 1.2f)
				.Where(luggage => shown(SpriteName(luggage))).ToList();
		}

		static bool Ended()
		{
			return Host.log.Contains(Minigames.StepsListener.Completed);
		}

		static string SpriteName(Luggage luggage)
		{
			tk2dSprite sprite = luggage.GetComponent<tk2dSprite>();
			// The name comes from the sprite collection's definition at the current sprite id, the
			// same kind of name that Waiting reads from the balloon.
			return sprite.collection.spriteDefinitions[sprite.spriteId].name;
		}

		[Fact]
		public void EachAnimalTakesTheSuitcaseItShowsBatchesGrowWithTheHandOutsAndTheGameEnds()
		{
			Play.Start("minigame2findluggage");
			Host.Seed(2);

			HashSet<LuggageAnimal> came = new HashSet<LuggageAnimal>();
			int firstBatch = 0;
			int given = 0;
			// The 300 s cap on game time stops the loop if the game never ends; the assert after
			// it then fails.
			while (!Ended() && Time.time < 300f)
			{
				// The set keeps each animal once, however many frames it is seen, so its count is
				// every animal that ever came.
				came.UnionWith(Object.FindObjectsOfType(typeof(LuggageAnimal)).Cast<LuggageAnimal>());
				foreach (KeyValuePair<AirportAnimal, string> animal in Waiting())
				{
					Luggage wanted = OnBelt(name => name == animal.Value).FirstOrDefault();
					if (wanted != null)
					{
						// Only before the first hand-out is the count copied, so firstBatch holds
						// the animals present when serving began, expected to be 3.
						firstBatch = given == 0 ? came.Count : firstBatch;
						Play.Drag(wanted, animal.Key.transform.position);
						Play.Until(() => wanted.transform.parent == animal.Key.GetLuggagePoint(), 1f, "the animal taking its suitcase");
						given++;
						// One hand-out per pass: the waiting list changes after a delivery, so it
						// is read again after the next frame.
						break;
					}
				}
				Host.Frame();
			}

			Assert.True(Ended(), "the end of the steps");
			Assert.Equal(3, firstBatch);
			// With batches of 3, then 4, then 4, there are 11 hand-outs, and each animal that came
			// must have taken exactly one.
			Assert.Equal(3 + 4 + 4, given);
			Assert.Equal(given, came.Count);
			Play.NoExceptions();
		}

		[Fact]
		public void TheFirstBatchIsTheStationsFirstAnimalsInTurn()
		{
			Play.StartFromStation(MinigameType.MiniGame2FindLuggage, AnimalType.Hippo, AnimalType.Cow, AnimalType.Bear, AnimalType.Monkey);
			Play.Until(() => Object.FindObjectsOfType(typeof(LuggageAnimal)).Length == 3, 5f, "the first batch");
			AnimalType[] came = Object.FindObjectsOfType(typeof(LuggageAnimal)).Cast<LuggageAnimal>().Select(a => a.GetComponent<AirportAnimal>().animalType).ToArray();
			// FindObjectsOfType gives no fixed order, so the types are sorted by name; Hippo, Cow
			// and Bear sorted give Bear, Cow, Hippo, and the fourth animal, Monkey, must be
			// absent.
			Assert.Equal(new[] { AnimalType.Bear, AnimalType.Cow, AnimalType.Hippo }, came.OrderBy(t => t.ToString()));
			Play.NoExceptions();
		}

		[Fact]
		public void ASuitcaseThatTheAnimalDoesNotWantIsRefusedWithTheWrongLuggageSound()
		{
			Play.Start("minigame2findluggage");
			Host.Seed(5);
			// The default pair has a null Key, which the check below uses to skip OnBelt until
			// some animal is waiting.
			KeyValuePair<AirportAnimal, string> animal = default(KeyValuePair<AirportAnimal, string>);
			Luggage other = null;
			Play.Until(() =>
			{
				animal = Waiting().FirstOrDefault();
				other = animal.Key == null ? null : OnBelt(name => name != animal.Value).FirstOrDefault();
				return other != null;
			}, 30f, "another suitcase on the belt than the one a waiting animal wants");
			AudioSource wrong = other.transform.Find("GiveWrongLuggageSound").audio;

			Play.Drag(other, animal.Key.transform.position);
			Play.Until(() => wrong.isPlaying, 1f, "the wrong luggage sound");

			tk2dAnimatedSprite mouth = animal.Key.transform.Find("Animal/Head/Mouth").GetComponentInChildren<tk2dAnimatedSprite>();
			Assert.Equal("curious", mouth.anim.clips[mouth.clipId].name);
			// KeyValuePair equality compares both parts, so the same animal must still be waiting
			// for the same suitcase.
			Assert.Contains(animal, Waiting());
			// Unity's == reports a destroyed object as null, so this waits for the refused
			// suitcase to be destroyed.
			Play.Until(() => other == null, 2f, "the refused suitcase falling away");
			Play.NoExceptions();
		}
	}
}
