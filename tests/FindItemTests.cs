/*
 * Plays the find item minigame through its sprites and colliders, matching each field item to the
 * balloon by tk2d sprite id. Thinking counts an animal as asking only while the balloon animation
 * plays, its item sprite is rendered and that sprite differs from the last one given, so one
 * request is not read twice. OnField lists only the items still sitting on a FindItemPlace. The
 * first test serves three animals and then waits for the steps-completed log line. The second test
 * drags wrong items and checks that each one comes back, until the third makes the wanted item
 * glow.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// The find item minigame, played as a child plays it: each animal that walks in thinks of an
	/// item (its thought balloon shows the item's sprite), and the child picks that item out.
	/// </summary>
	public class FindItemTests
	{
		static tk2dSprite Thought()
		{
			return Play.Find<FindItemThinkBalloon>().transform.Find("thinkItem/normalSprite").GetComponent<tk2dSprite>();
		}

		/// <summary>
		/// The balloon is up and shows an item other than the one last given.
		/// </summary>
		static bool Thinking(int lastGiven)
		{
			// Passing -1 accepts any shown sprite, because tk2d sprite ids are indexes from 0;
			// after giving sprite 7, a balloon still showing 7 is not a new request.
			return Play.Find<FindItemThinkBalloon>().animation.isPlaying && Thought().renderer.enabled && Thought().spriteId != lastGiven;
		}

		static List<ItemBehaviour> OnField()
		{
			// A handed-over item is parented to the AirportAnimal, as the first test asserts, so
			// it drops out of this list.
			return Object.FindObjectsOfType(typeof(ItemBehaviour)).Cast<ItemBehaviour>()
				.Where(item => item.transform.parent.GetComponent<FindItemPlace>() != null).ToList();
		}

		static int SpriteOf(ItemBehaviour item)
		{
			return item.GetComponent<tk2dSprite>().spriteId;
		}

		static AudioSource Sound(string name)
		{
			return Play.Find<Minigame11Step1>().transform.Find(name).audio;
		}

		[Fact]
		public void EachAnimalTakesTheItemItThinksOfAndTheGameEndsAfterTheLast()
		{
			Play.Start("minigame11finditem");
			Host.Seed(11);

			int given = -1;
			for (int animal = 0; animal < 3; animal++)
			{
				Play.Until(() => Thinking(given), 20f, "animal " + animal + " thinking of an item");
				given = Thought().spriteId;
				// Single throws on zero or on two matches, so the field must hold exactly one item
				// with the wanted sprite.
				ItemBehaviour wanted = OnField().Single(item => SpriteOf(item) == given);
				Play.Tap(wanted.GetComponentInChildren<FindItemCollider>());
				Assert.NotNull(wanted.transform.parent.GetComponent<AirportAnimal>());
				Assert.True(Sound("CorrectItemSound").isPlaying);
			}

			Play.Until(() => Host.log.Contains(Minigames.StepsListener.Completed), 20f, "the end of the steps");
			Assert.Equal(3, Object.FindObjectsOfType(typeof(AirportAnimalEnd)).Cast<AirportAnimalEnd>()
				.Count(animal => animal.transform.parent.GetComponent<EndAnimalSpawnPos>() != null));
			Play.NoExceptions();
		}

		[Fact]
		public void AWrongItemGoesBackToItsPlaceWithTheIncorrectSoundAndEveryThirdMakesTheWantedOneGlow()
		{
			Play.Start("minigame11finditem");
			Host.Seed(3);
			Play.Until(() => Thinking(-1), 20f, "an animal thinking of an item");
			int wantedSprite = Thought().spriteId;
			ItemBehaviour wanted = OnField().Single(item => SpriteOf(item) == wantedSprite);
			AirportAnimal animal = Play.Find<AnimalWalkScript>().GetComponentInChildren<AirportAnimal>();
			AudioSource incorrect = Sound("IncorrectItemSound");

			// Three wrong drops are made because the glow is expected on the third and not before;
			// the check inside the loop runs before each drop.
			foreach (ItemBehaviour other in OnField().Where(item => SpriteOf(item) != wantedSprite).Take(3))
			{
				Assert.False(wanted.animation.IsPlaying("highlightitem"));
				// The previous incorrect sound must end first, so that isPlaying after this drop
				// proves this drop played it.
				Play.Until(() => !incorrect.isPlaying, 2f, "the last sound ending");
				Vector3 place = other.transform.parent.position;
				Play.Drag(other.GetComponentInChildren<FindItemCollider>(), animal.transform.position);

				Assert.Equal(place, other.transform.position);
				Assert.True(incorrect.isPlaying);
				Assert.True(other.animation.IsPlaying("shakeitem"));
				Assert.True(Thinking(-1));
				Assert.NotNull(wanted.transform.parent.GetComponent<FindItemPlace>());
			}
			Assert.True(wanted.animation.IsPlaying("highlightitem"));
			tk2dAnimatedSprite mouth = animal.transform.Find("Animal/Head/Mouth").GetComponentInChildren<tk2dAnimatedSprite>();
			// The mouth's current clip is read by its id; a refused item leaves the animal looking
			// curious.
			Assert.Equal("curious", mouth.anim.clips[mouth.clipId].name);
			Play.NoExceptions();
		}
	}
}
