/*
 * Checks how the game starts: from the first scene through the intro's play button to the airport
 * and its music, the loader waiting for a new scene's atlases before creating its step manager,
 * and the loader's sky fading out. Music finds a playing audio source by clip name prefix.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class StartTests
	{
		static AudioSource Music(string clipPrefix)
		{
			// This returns null when no matching source is playing, which the NotNull checks
			// catch.
			return UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>()
				.FirstOrDefault(s => s.clip != null && s.clip.name.StartsWith(clipPrefix) && s.isPlaying);
		}

		[Fact]
		public void FromTheSplashThePlayButtonLeadsThroughTheLoaderToTheAirportWithItsMusic()
		{
			Play.Start(Player.Scenes.First);
			PlayButtonScript play = null;
			Play.Until(() => (play = Play.Find<PlayButtonScript>()) != null && play.transform.position == play.showPosition.position, 12f, "the intro's play button");
			Assert.Equal("intro", Host.loadedScene);
			Assert.NotNull(Music("Airport_Intro_Music"));

			Host.Frames(2);
			Play.Tap(play);
			Play.Until(() => Host.loadedScene == "airport", 5f, "the airport");
			// The loader is still present when the airport scene is first seen, and it must go
			// away afterwards.
			Assert.NotNull(Play.Find<Loader>());
			Play.Until(() => Play.Find<Loader>() == null, 5f, "the loader's end");
			Assert.NotNull(Play.Find<HomeButton>());
			Assert.NotNull(Play.Find<CollectionBoard>());
			Assert.NotNull(Music("Airport_BackgroundMusic_Track"));
			Play.NoExceptions();
		}

		[Fact]
		public void TheLoaderWaitsForTheAtlasesOfTheNewSceneAndThenReportsTheLoadOnce()
		{
			Play.Start("empty");
			AirportLoader.LoadGameForAnimal(MinigameType.MiniGame10Phone, AnimalType.Cow);
			Play.Until(() => Host.loadedScene == "minigame10phone", 5f, "the phone minigame");
			// The scene's atlases, which load one a frame.
			tk2dTextureLoader atlases = new GameObject("Atlases").AddComponent<tk2dTextureLoader>();
			// Ten materials and ten names give the loader ten atlases to wait on.
			atlases.materials = Enumerable.Range(0, 10).Select(i => new Material("Atlas")).ToArray();
			atlases.textureNames = Enumerable.Repeat("atlas", 10).ToArray();

			Play.Until(() => !Loader.IsLoading(), 5f, "the loader's end");
			// The step manager is created once, after the atlases.
			Assert.Single(Host.log, "CreateStepManager");
			Play.NoExceptions();
		}

		[Fact]
		public void TheLoadersSkyFadesWithItsTweenFromOpaqueToClear()
		{
			Play.Start("empty");
			AirportLoader.LoadAirport();
			MeshFilter sky = null;
			// The && yields the filter's truth value, so the wait ends only when both the object
			// and its MeshFilter exist.
			Play.Until(() => GameObject.Find("Loader/Fader/Sky") && (sky = GameObject.Find("Loader/Fader/Sky").GetComponent<MeshFilter>()), 1f, "the loader's sky");
			List<float> alphas = new List<float>();
			// The first vertex's alpha is sampled every frame until the sky is destroyed. The
			// first sample must be 1 and the lowest at most 0.1.
			while (sky)
			{
				alphas.Add(sky.sharedMesh.colors[0].a);
				Host.Frame();
			}
			Assert.Equal(1f, alphas.First());
			Assert.InRange(alphas.Min(), 0f, 0.1f);
			Play.NoExceptions();
		}
	}
}
