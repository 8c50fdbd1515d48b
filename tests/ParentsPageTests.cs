/*
 * Drives the parental lock and the parents' page from the intro. OpenLock opens the lock from an
 * overlay button and reads how many taps it asks for, TapLock taps the area that many times, and
 * OpenParentsPage joins the two for other test classes. The tests check that only the exact tap
 * count works, that the music switch survives a restart, and what Escape does at each level.
 */
using System;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class ParentsPageTests
	{
		/// <summary>
		/// The index plus two gives the tap count, so "two" is 2 and "five" is 5. A word missing
		/// from the list makes IndexOf return -1 and the count 1.
		/// </summary>
		static readonly string[] Numbers = { "two", "three", "four", "five" };

		/// <summary>
		/// Taps the overlay's button once it shows and waits for the parental lock to pop up; the
		/// number of taps that the lock asks for.
		/// </summary>
		internal static int OpenLock(string button)
		{
			Play.Until(() => Play.Find<MainScreenOverlay>() != null, 2f, "the overlay");
			Host.Frames(2);
			// The wait lasts until the button's world scale reaches about 1, so the tap lands on
			// the fully grown button.
			Play.Until(() => GameObject.Find(button).transform.lossyScale.x > 0.99f, 10f, "the overlay's " + button);
			Play.Tap(GameObject.Find(button).transform);
			Transform window = Play.Find<ParentLock>().transform;
			Play.Until(() => window.localScale.x > 0.99f, 2f, "the parental lock");
			return Array.IndexOf(Numbers, GameObject.Find("TextTapNumber").GetComponent<tk2dTextMesh>().text) + 2;
		}

		internal static void TapLock(int times)
		{
			Transform area = GameObject.Find("TapArea").transform;
			for (int i = 0; i < times; i++)
			{
				Play.Tap(area);
			}
		}

		/// <summary>
		/// From the intro, through the lock, to the parents' page.
		/// </summary>
		internal static void OpenParentsPage()
		{
			TapLock(OpenLock("parentsbutton"));
			Play.Until(() => Host.loadedScene == "parents" && !Loader.IsLoading(), 10f, "the parents' page");
		}

		static string SwitchText(string toggle)
		{
			return GameObject.Find(toggle + "/switch/text").GetComponent<tk2dTextMesh>().text;
		}

		static AudioSource Music()
		{
			return GameObject.Find("MusicManager/Airport_Intro_Music").GetComponent<AudioSource>();
		}

		[Fact]
		public void OnlyTheExactTapCountOpensTheParentsPage()
		{
			Play.Start("intro");
			// With one tap short, the lock closes and logs that it stays locked.
			TapLock(OpenLock("parentsbutton") - 1);
			Transform window = Play.Find<ParentLock>().transform;
			Play.Until(() => window.localScale.x < 0.01f, 4f, "the lock closing after too few taps");
			Assert.Contains("Parent lock is locked!", Host.log);

			// One tap too many also closes the lock without opening the page. The two-second run
			// gives any wrong scene load time to show.
			TapLock(OpenLock("parentsbutton") + 1);
			Play.Until(() => window.localScale.x < 0.01f, 1f, "the lock closing at one tap too many");
			Host.Run(2f);
			Assert.Equal("intro", Host.loadedScene);
			Assert.DoesNotContain("Parent lock is unlocked!", Host.log);

			TapLock(OpenLock("parentsbutton"));
			Play.Until(() => Host.loadedScene == "parents", 8f, "the parents' page");
			Assert.Contains("opening pp ", Host.log);
			Play.NoExceptions();
		}

		[Fact]
		public void MusicTurnedOffOnTheParentsPageStaysOffAfterARestart()
		{
			Play.Start("intro");
			OpenParentsPage();
			Assert.Equal("On", SwitchText("musictoggle"));
			Assert.Equal("On", SwitchText("soundtoggle"));

			Play.Tap(GameObject.Find("musictoggle").transform);
			Host.Run(1f);
			Assert.Equal("Off", SwitchText("musictoggle"));
			// The default of 1 means a missing key would fail this check, so the switch must have
			// stored 0.
			Assert.Equal(0, PlayerPrefs.GetInt("musicenabled", 1));
			// Turning music off mutes it to volume 0 while the source keeps playing.
			Assert.Equal(0f, Music().volume);
			Assert.True(Music().isPlaying);

			Play.Tap(GameObject.Find("HomeButton").transform);
			Play.Until(() => Host.loadedScene == "intro", 8f, "the intro");

			// After the restart, only the stored setting keeps the volume at 0.
			Play.Restart("intro");
			Host.Run(2f);
			Assert.True(Music().isPlaying);
			Assert.Equal(0f, Music().volume);
			Play.NoExceptions();
		}

		[Fact]
		public void BackClosesTheLockLeavesTheParentsPageAndQuitsFromTheIntro()
		{
			Play.Start("intro");
			OpenLock("parentsbutton");
			Transform window = Play.Find<ParentLock>().transform;
			// Escape first closes an open lock without quitting.
			Host.PressKey(KeyCode.Escape);
			Play.Until(() => window.localScale.x < 0.01f, 1f, "the lock closing");
			Assert.False(Host.quit);

			OpenParentsPage();
			Host.PressKey(KeyCode.Escape);
			Play.Until(() => Host.loadedScene == "intro" && !Loader.IsLoading(), 8f, "the intro");
			Assert.False(Host.quit);

			Host.Run(1f);
			// Escape quits only on the intro with no lock open.
			Host.PressKey(KeyCode.Escape);
			Assert.True(Host.quit);
			Play.NoExceptions();
		}
	}
}
