using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// A minigame's run from the hub: played to its end it is counted and reported finished; left
	/// by the back button it is reported cancelled and not counted. The tracker stand-in gets the
	/// reports at the address that the promotion server hands out.
	/// </summary>
	public class MinigameRunTests
	{
		public MinigameRunTests()
		{
			// xUnit builds a new instance for each test, so every test starts from the default
			// port even if an earlier one changed it.
			Scenes.trackerPort = TrackerServer.DefaultPort;
		}

		[Fact]
		public void AFinishedRunIsCountedAndACancelledOneIsNot()
		{
			using (CrossPromotionTests.Serve())
			using (TrackerServer tracker = TrackerServer.Start(0))
			{
				Scenes.trackerPort = tracker.port;
				Fresh.Install();
				// The phone station gets a hippo. The run below checks that the hippo appears and
				// that the station's list is empty once the game ends.
				AirportManager.GetManager().SetAnimalTypesInAnimalMinigame(MinigameType.MiniGame10Phone, AnimalType.Hippo);
				Play.Restart("intro");
				PlayButtonScript play = null;
				// The lambda assigns play as it polls, so the tap below uses the button that was
				// found at its show position.
				Play.Until(() => (play = Play.Find<PlayButtonScript>()) != null && play.transform.position == play.showPosition.position, 12f, "the play button");
				Assert.True(PlayerPrefs.HasKey("uuid"));
				Host.Frames(2);
				Play.Tap(play);
				BackAtTheAirport(10f);
				Host.Run(2f);

				Launch(MinigameType.MiniGame10Phone);
				Play.Until(() => Play.Find<AirportAnimal>() != null, 3f, "the station's animal at the phone");
				Assert.Equal(AnimalType.Hippo, Play.Find<AirportAnimal>().animalType);
				Assert.Single(Object.FindObjectsOfType(typeof(GameStepManager)));
				PhoneGameTests.InsertCoins();
				foreach (char digit in PhoneGameTests.NumberToDial())
				{
					Play.Tap(PhoneGameTests.Key(digit));
				}
				BackAtTheAirport(20f);
				// One finished run takes the stored count from nothing to 1.
				Assert.Equal(1, PlayerPrefs.GetInt("MinigamePlayesTimes"));
				Assert.Empty(AirportManager.GetManager().GetAnimalTypesInAnimalMinigame(MinigameType.MiniGame10Phone));

				Launch(MinigameType.MiniGame6WashPlane);
				BackButton back = Play.Find<BackButton>();
				// The back button is tapped through its own camera, not the main one.
				Play.Tap(back.transform.Find("Button"), back.transform.Find("ButtonCamera").camera);
				BackAtTheAirport(10f);
				// Cancelling leaves the count at 1.
				Assert.Equal(1, PlayerPrefs.GetInt("MinigamePlayesTimes"));

				// Only requests containing minigamedata are counted, and the filter skips anything
				// else the tracker got. Their order follows the runs: the phone first, the wash
				// second.
				Play.Until(() => tracker.received.Count(r => r.Contains("minigamedata")) == 2, 5f, "both reports");
				string[] reports = tracker.received.Where(r => r.Contains("minigamedata")).ToArray();
				Assert.StartsWith("/statistics?app=airport&gid=1&pid=googleplay_", reports[0]);
				Assert.Contains("\"minigameName\":\"minigame10phone\"", reports[0]);
				Assert.Contains("\"cancelled\":\"false\"", reports[0]);
				Assert.Contains("\"minigameName\":\"minigame6washplane\"", reports[1]);
				Assert.Contains("\"cancelled\":\"true\"", reports[1]);
			}
			Play.NoExceptions();
		}

		[Fact]
		public void NothingIsSentWhileNoTrackerAddressIsSet()
		{
			Play.Start("testScene");
			Host.Frame();
			Play.Tap(GameObject.Find("MiniGame10PhoneButton").transform);
			Play.Until(() => Play.Find<BackButton>() != null && !Loader.IsLoading(), 8f, "the phone minigame");
			BackButton back = Play.Find<BackButton>();
			Play.Tap(back.transform.Find("Button"), back.transform.Find("ButtonCamera").camera);

			Assert.Contains("******************minigame10phone record cancelled", Host.log);
			Assert.Null(GameObject.Find("GameStaticSender"));
			Assert.DoesNotContain(Host.log, line => line.StartsWith("%%%%%%%%%%%%JsonData"));
			Play.NoExceptions();
		}

		/// <summary>
		/// Swipes the hub until the station is on the screen, stopping before each release so that
		/// it does not roll on, then taps the station; its minigame loads.
		/// </summary>
		static void Launch(MinigameType type)
		{
			// Single throws unless exactly one station of the type is in the hub.
			AirportBaseMinigame station = ((AirportBaseMinigame[])Object.FindObjectsOfType(typeof(AirportBaseMinigame))).Single(m => m.minigameType == type);
			// There are at most ten swipes, and they stop once the station's screen x is 900 or
			// less.
			for (int i = 0; i < 10 && Play.ScreenOf(station.transform.position).x > 900f; i++)
			{
				Host.PointerDown(new Vector2(800f, 500f));
				Host.Frame();
				// Fifteen moves of 40 pixels take the pointer from x 800 to x 200, a 600-pixel
				// swipe to the left.
				for (int step = 1; step <= 15; step++)
				{
					Host.PointerMove(new Vector2(800f - 40f * step, 500f));
					Host.Frame();
				}
				Host.Frames(3);
				Host.PointerUp();
				Host.Run(1f);
			}
			Play.Tap(station);
			// The scene name is the enum name lowercased, so MiniGame10Phone waits for
			// minigame10phone.
			Play.Until(() => Host.loadedScene == type.ToString().ToLower() && !Loader.IsLoading(), 8f, type + " loaded");
		}

		static void BackAtTheAirport(float seconds)
		{
			Play.Until(() => Host.loadedScene == "airport" && !Loader.IsLoading(), seconds, "back at the airport");
		}
	}
}
