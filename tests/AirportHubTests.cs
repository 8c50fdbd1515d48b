/*
 * Tests the airport hub scene: which animals stand at the stations, scrolling, taps that start
 * minigames, coming back from a minigame, the new animal at the door, the home button and the
 * saved station assignments. Most tests begin with HubWithTwoStations, which writes assignments
 * through AirportManager and then restarts into "airport", and read the scene back through
 * Station, Shown and AllShown. OpenHubThroughLoader reaches the hub through AirportLoader instead,
 * the way a returning minigame does. The last two tests read the save directly with
 * AirportSaver.LoadAnimalMinigames, one of them from a hand-written PlayerPrefs string.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class AirportHubTests
	{
		/// <summary>
		/// A device whose saved hub has the security check with a hippo and the maze with a cow and
		/// a bear, starting at the hub.
		/// </summary>
		static void HubWithTwoStations()
		{
			// Order matters: the assignments come after Fresh.Install and before Play.Restart, so
			// the restarted hub is the one that sees them.
			Fresh.Install();
			AirportManager.GetManager().SetAnimalTypesInAnimalMinigame(MinigameType.MiniGame7SecurityCheck, AnimalType.Hippo);
			// The list overload puts two animals on one station; their order is what Shown is
			// later expected to return.
			AirportManager.GetManager().SetAnimalTypesInAnimalMinigame(MinigameType.MiniGame9Maze, new List<AnimalType> { AnimalType.Cow, AnimalType.Bear });
			Play.Restart("airport");
			Host.Frame();
		}

		static AirportAnimalMinigame Station(MinigameType type)
		{
			// First throws when no station has this type, so a missing station fails the test at
			// once instead of giving null.
			return Object.FindObjectsOfType(typeof(AirportAnimalMinigame)).Cast<AirportAnimalMinigame>().First(s => s.minigameType == type);
		}

		/// <summary>
		/// The animals standing at the station.
		/// </summary>
		static AnimalType[] Shown(MinigameType type)
		{
			// The result follows the order in which GetComponentsInChildren walks the station's
			// children, and the asserts depend on that order (Cow before Bear).
			return Station(type).GetComponentsInChildren<AirportAnimal>().Select(a => a.animalType).ToArray();
		}

		static Dictionary<MinigameType, AnimalType[]> AllShown()
		{
			// Stations with no animals are left out, and Shown runs twice per kept station.
			// ToDictionary throws if two stations share a minigameType.
			return Object.FindObjectsOfType(typeof(AirportAnimalMinigame)).Cast<AirportAnimalMinigame>()
				.Where(s => Shown(s.minigameType).Length > 0).ToDictionary(s => s.minigameType, s => Shown(s.minigameType));
		}

		static void OpenHubThroughLoader()
		{
			AirportLoader.LoadAirport();
			// Both conditions must hold, so the test does not go on while the loader is still
			// busy; the last argument labels the timeout.
			Play.Until(() => Host.loadedScene == "airport" && !Loader.IsLoading(), 15f, "the hub");
		}

		[Fact]
		public void TheHubPlacesTheAssignedAnimalsAndARestartKeepsThem()
		{
			HubWithTwoStations();

			Assert.Equal(new[] { AnimalType.Hippo }, Shown(MinigameType.MiniGame7SecurityCheck));
			Assert.Equal(new[] { AnimalType.Cow, AnimalType.Bear }, Shown(MinigameType.MiniGame9Maze));
			Dictionary<MinigameType, AnimalType[]> shown = AllShown();
			// Three entries although only two stations were seeded here, so one more station
			// already shows animals; the restart check below compares all three.
			Assert.Equal(3, shown.Count);

			Play.Restart("airport");
			Host.Frame();
			// xUnit compares the two dictionaries by key and the arrays by element, so a changed
			// animal or order at any station fails.
			Assert.Equal(shown, AllShown());
			Play.NoExceptions();
		}

		[Fact]
		public void ADragAcrossTheHubScrollsWithoutLaunching()
		{
			HubWithTwoStations();
			AirportAnimalMinigame station = Station(MinigameType.MiniGame7SecurityCheck);
			float before = station.transform.position.x;

			Play.Drag(station, station.transform.position + new Vector3(-3f, 0f, 0f));
			// One second after release lets the content keep moving before its position is read.
			Host.Run(1f);

			Assert.True(station.transform.position.x < before - 3f, "the content scrolled with the finger and rolled on");
			// No LoadScene() line means the press that began on the station was taken as a drag,
			// not a tap.
			Assert.DoesNotContain(Host.log, line => line.StartsWith("LoadScene()"));
			Play.NoExceptions();
		}

		[Fact]
		public void ATapOnAStationLoadsItsMinigameWithItsAnimal()
		{
			HubWithTwoStations();

			Play.Tap(Station(MinigameType.MiniGame7SecurityCheck));
			// Checked straight after the tap, so the scene load is expected to be logged in the
			// same step.
			Assert.Contains("LoadScene() minigame7securitycheck", Host.log);
			Play.NoExceptions();
			// The loader then has up to 3 seconds to add the station's seeded animal, the hippo.
			Play.Until(() => Host.log.Contains("loadAnimal: Hippo"), 3f, "the loader adding the station's animal");
		}

		/// <summary>
		/// A long swipe rolls the content to its far end, where the wash plane stands.
		/// </summary>
		[Fact]
		public void AStandaloneStationLaunchesItsOwnMinigame()
		{
			HubWithTwoStations();
			AirportAnimalMinigame station = Station(MinigameType.MiniGame7SecurityCheck);
			// Five units and three seconds of running, against three and one in the drag test
			// above.
			Play.Drag(station, station.transform.position + new Vector3(-5f, 0f, 0f));
			Host.Run(3f);

			// First throws if no wash plane station is found.
			Play.Tap(Object.FindObjectsOfType(typeof(AirportStandaloneMinigame)).Cast<AirportStandaloneMinigame>().First(m => m.minigameType == MinigameType.MiniGame6WashPlane));
			Assert.Contains("LoadScene() minigame6washplane", Host.log);
			Play.NoExceptions();
		}

		/// <summary>
		/// Back from the minigame (the loader brings the hub again), its station is free and no
		/// animals are put there; the other stations keep theirs.
		/// </summary>
		[Fact]
		public void AReturningMinigameFreesItsStation()
		{
			HubWithTwoStations();
			Play.Tap(Station(MinigameType.MiniGame7SecurityCheck));
			// Waits for the minigame's load to end before going back, so the two loads do not
			// overlap.
			Play.Until(() => !Loader.IsLoading(), 8f, "the minigame's load");

			OpenHubThroughLoader();
			// The station just played is empty while the maze keeps both animals.
			Assert.Empty(Shown(MinigameType.MiniGame7SecurityCheck));
			Assert.Equal(new[] { AnimalType.Cow, AnimalType.Bear }, Shown(MinigameType.MiniGame9Maze));
			// AllShown counts only stations that show animals, so the freed security check is not
			// one of the three.
			Assert.Equal(3, AllShown().Count);
		}

		/// <summary>
		/// On a first start the hub waits five seconds, then walks a new animal up to the door;
		/// a tap opens the door and the animal walks in to the passport queue, which keeps it.
		/// </summary>
		[Fact]
		public void ANewAnimalWalksInThroughTheDoorToTheFreeStation()
		{
			// Starts from "empty" and then loads the hub, so no station has been seeded.
			Play.Start("empty");
			OpenHubThroughLoader();
			Transform outside = GameObject.Find("AnimalBringer").transform.Find("OutdoorWalker/AnimalWalkPoint");
			Transform door = GameObject.Find("AnimalBringer").transform.Find("DoorFront");
			// Waits until an animal is a child of the walk point and that point stands exactly at
			// the door; 10 seconds covers the five-second wait plus the walk.
			Play.Until(() => outside.GetComponentInChildren<AirportAnimal>() != null && outside.position == door.position, 10f, "an animal at the door");
			AirportAnimal newcomer = outside.GetComponentInChildren<AirportAnimal>();
			// Another second without a tap, to show the animal does not walk in by itself.
			Host.Run(1f);
			Assert.Empty(Shown(MinigameType.MiniGame3PassportQueue));

			Play.Tap(Play.Find<AirportDoor>());
			Play.Until(() => Shown(MinigameType.MiniGame3PassportQueue).Length == 1, 12f, "the animal at the passport queue");
			Assert.Equal(newcomer.animalType, Shown(MinigameType.MiniGame3PassportQueue)[0]);
			// The save holds the station name, a semicolon, the animal and a comma, closed by a
			// bar, as in the hand-written string below.
			Assert.Contains("MiniGame3PassportQueue;" + newcomer.animalType + ",|", PlayerPrefs.GetString("airportminigamesdata"));
			Play.NoExceptions();
		}

		[Fact]
		public void TheHomeButtonGoesBackToTheIntro()
		{
			Play.Start("empty");
			OpenHubThroughLoader();
			// The button is tapped through ButtonCamera, not the main camera.
			Play.Tap(GameObject.Find("HomeButton/Button").transform, GameObject.Find("ButtonCamera").camera);
			Play.Until(() => Host.loadedScene == "intro", 5f, "the intro");
			Play.NoExceptions();
		}

		[Fact]
		public void StationAssignmentsSurviveARestart()
		{
			Fresh.Install();
			AirportManager.GetManager().SetAnimalTypesInAnimalMinigame(MinigameType.MiniGame1CarSeats, AnimalType.Hippo);
			AirportManager.GetManager().SetAnimalTypesInAnimalMinigame(MinigameType.MiniGame9Maze, new List<AnimalType> { AnimalType.Cow, AnimalType.Bear });

			// Restart between saving and loading, so the assignments must come back from the
			// stored data.
			Fresh.Restart();
			Dictionary<MinigameType, List<AnimalType>> loaded = AirportSaver.LoadAnimalMinigames();

			Assert.Equal(new[] { AnimalType.Hippo }, loaded[MinigameType.MiniGame1CarSeats]);
			Assert.Equal(new[] { AnimalType.Cow, AnimalType.Bear }, loaded[MinigameType.MiniGame9Maze]);
			// The passport queue is expected with a single None though it was never assigned,
			// while the luggage car has no entry at all.
			Assert.Equal(new[] { AnimalType.None }, loaded[MinigameType.MiniGame3PassportQueue]);
			Assert.False(loaded.ContainsKey(MinigameType.MiniGame4LuggageCar));
		}

		[Fact]
		public void ASavedEntryWithAnUnknownNameIsSkippedAndTheRestKept()
		{
			Fresh.Install();
			// Hand-written save with an unknown minigame name and an unknown animal name between
			// valid entries.
			PlayerPrefs.SetString("airportminigamesdata", "MiniGame1CarSeats;Hippo,|MiniGame99Unknown;Cow,|MiniGame3PassportQueue;Unicorn,|MiniGame9Maze;Bear,|");

			Dictionary<MinigameType, List<AnimalType>> loaded = AirportSaver.LoadAnimalMinigames();

			Assert.Equal(new[] { AnimalType.Hippo }, loaded[MinigameType.MiniGame1CarSeats]);
			// The maze's Bear still loads, so an earlier bad entry does not stop the entries after
			// it.
			Assert.Equal(new[] { AnimalType.Bear }, loaded[MinigameType.MiniGame9Maze]);
			// An unknown animal name comes back as None instead of dropping the station.
			Assert.Equal(new[] { AnimalType.None }, loaded[MinigameType.MiniGame3PassportQueue]);
		}
	}
}
