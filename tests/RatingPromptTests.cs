using System.Linq;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// The rating prompt, checked when the game starts and when it goes to the background, on a
	/// device where the promotion server stored the app's package name.
	/// </summary>
	public class RatingPromptTests
	{
		const string AppId = "example.studio.airport";
		const string Rate = "Rate it 5 stars";
		const string RemindMe = "Remind Me Later";
		const string Cancel = "No Thanks!";

		[Fact]
		public void ThePromptWaitsForTenFinishedMinigamesThenShowsOnce()
		{
			Install();
			Assert.Empty(Host.ratingDialogs);

			Finish(9);
			Play.Restart("intro");
			Host.Frame();
			Assert.Empty(Host.ratingDialogs);

			Finish(1);
			Play.Restart("intro");
			Host.Frame();
			Assert.Single(Host.ratingDialogs);
			Assert.Equal(new[] { AppId, string.Empty, Rate, RemindMe, Cancel }, Host.ratingDialogs[0].Where((text, i) => i != 1));
			Assert.EndsWith("Rate us 5 stars!", Host.ratingDialogs[0][1]);

			Host.Pause(true);
			Assert.Single(Host.ratingDialogs);
			Play.NoExceptions();
		}

		[Fact]
		public void RemindMeStartsTheCountAgain()
		{
			ShowPrompt();
			Assert.True(Host.ChooseRating(RemindMe));
			Assert.Equal(0, PlayerPrefs.GetInt("MinigamePlayesTimes"));
			Assert.Empty(Host.openedUrls);

			Finish(9);
			Host.Pause(true);
			Assert.Single(Host.ratingDialogs);
			Finish(1);
			Host.Pause(true);
			Assert.Equal(2, Host.ratingDialogs.Count);
			Play.NoExceptions();
		}

		[Theory]
		[InlineData(Rate, "market://details?id=" + AppId)]
		[InlineData(Cancel, null)]
		public void RateOrCancelEndsThePromptForGood(string button, string opened)
		{
			ShowPrompt();
			Assert.True(Host.ChooseRating(button));
			Assert.Equal(opened == null ? new string[0] : new[] { opened }, Host.openedUrls);
			Assert.Equal(0, PlayerPrefs.GetInt("MinigamePlayesTimes"));

			Finish(10);
			Host.Pause(true);
			Play.Restart("intro");
			Host.Frame();
			Assert.Empty(Host.ratingDialogs);
			Play.NoExceptions();
		}

		/// <summary>
		/// A new install whose first start (at the intro, where the prompt's keeper is) begins the
		/// count.
		/// </summary>
		static void Install()
		{
			Fresh.Install();
			PlayerPrefs.SetString("AppId", AppId);
			Play.Restart("intro");
			Host.Frame();
		}

		static void ShowPrompt()
		{
			Install();
			Finish(10);
			Play.Restart("intro");
			Host.Frame();
			Assert.Single(Host.ratingDialogs);
		}

		/// <summary>
		/// What each finished minigame adds to the count (AirportLoader.OnMiniGameFinished).
		/// </summary>
		static void Finish(int minigames)
		{
			for (int i = 0; i < minigames; i++)
			{
				PopUpBox.AddMinigamePlayedTimes();
			}
		}
	}
}
