/*
 * Starts the game at the testers' scene through Play, taps its buttons at their screen positions,
 * and checks the outcome through scene objects, the host's log and the exceptions the host
 * recorded. Each test begins with a fresh install and runs one frame before looking at any object.
 * Mouth reads the name of the clip that the animated sprite under an animal's mouth is playing, so
 * a mood is checked by that clip's name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// The testers' scene: its buttons load a minigame with a big animal and set the families'
	/// moods; its version readout writes the version.
	/// </summary>
	public class TestScenesTests
	{
		[Fact]
		public void AGameButtonLoadsItsMinigameWithItsBigAnimal()
		{
			Play.Start("testScene");
			Host.Frame();
			foreach (tk2dTextMesh text in GameObject.Find("GameVersionNumber").GetComponentsInChildren<tk2dTextMesh>())
			{
				Assert.Equal("1.0", text.text);
			}

			Play.Tap(GameObject.Find("MiniGame10PhoneButton").transform);
			// The wait ends only once the phone scene is the loaded one and the Loader has
			// finished, and fails after 8 game seconds.
			Play.Until(() => Host.loadedScene == "minigame10phone" && !Loader.IsLoading(), 8f, "the phone minigame");
			// Single throws unless exactly one animal is big, so this line also proves that only
			// one big animal was loaded.
			AirportAnimal big = ((AirportAnimal[])Object.FindObjectsOfType(typeof(AirportAnimal))).Single(a => a.isBigAnimal);
			Assert.Equal(AnimalType.Cow, big.animalType);
			Assert.Contains("Loading scene: biganimalcow (additive)", Host.log);
			Assert.NotNull(Play.Find<BackButton>());
			Play.NoExceptions();
		}

		[Fact]
		public void AMoodButtonSetsItsMoodOnEveryFamily()
		{
			Play.Start("testScene");
			Host.Frame();
			AirportAnimal[] animals = ((AirportAnimalFamily[])Object.FindObjectsOfType(typeof(AirportAnimalFamily))).SelectMany(f => f.GetAnimals()).ToArray();
			// The walk test has taken one cow out of its family.
			Assert.Equal(3, animals.Length);

			Play.Tap(GameObject.Find("HappyButton").transform);
			Assert.All(animals, a => Assert.Equal("happy", Mouth(a)));
			Assert.All(animals, a => Assert.True(a.transform.Find("Animal/Head/Eyes/HappyEyes").renderer.enabled));

			Play.Tap(GameObject.Find("CuriousButton").transform);
			Assert.All(animals, a => Assert.Equal("curious", Mouth(a)));
			Play.NoExceptions();
		}

		static string Mouth(AirportAnimal animal)
		{
			tk2dAnimatedSprite mouth = animal.transform.Find("Animal/Head/Mouth").GetComponentInChildren<tk2dAnimatedSprite>();
			// clipId indexes the clips of the sprite's animation, and that clip's name is the mood
			// string the test compares.
			return mouth.anim.clips[mouth.clipId].name;
		}
	}
}
