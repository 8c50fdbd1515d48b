/*
 * Checks the parents' page captions and the lock's tap number under several system languages, and
 * checks how LanguageManager calls its load listeners. Caption reads a label by its path in the
 * scene. The second and third tests open the lock with helpers from ParentsPageTests and wait
 * until the parents scene has loaded. French must fall back to English captions, while German
 * shows its own words and leaves a missing key blank.
 */
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class LanguageTests
	{
		static string Caption(string snippet)
		{
			// For the snippet "sound" the path is "soundcaption/soundlabel".
			return GameObject.Find(snippet + "caption/" + snippet + "label").GetComponent<tk2dTextMesh>().text;
		}

		[Fact]
		public void TheParentsPageShowsItsCaptionsInEnglishAlsoForALanguageWithoutAFile()
		{
			Play.Start("intro");
			Host.SetLanguage(SystemLanguage.French);
			ParentsPageTests.OpenParentsPage();

			Assert.Equal("Sound", Caption("sound"));
			Assert.Equal("Music", Caption("music"));
			Assert.Equal("Show other games", Caption("promotion"));
			Assert.Contains("added snippet sound == Sound", Host.log);
			Play.NoExceptions();
		}

		[Fact]
		public void TheFirstLanguageOfTheListShowsTheLockAndTheCaptionsInEnglish()
		{
			Play.Start("empty");
			Host.SetLanguage(SystemLanguage.Afrikaans);
			Host.LoadScene("intro");
			int taps = ParentsPageTests.OpenLock("parentsbutton");
			Assert.True(taps >= 2, "the lock shows the number of taps");

			ParentsPageTests.TapLock(taps);
			Play.Until(() => Host.loadedScene == "parents" && !Loader.IsLoading(), 10f, "the parents' page");
			Assert.Equal("Sound", Caption("sound"));
			Play.NoExceptions();
		}

		[Fact]
		public void AKeyMissingFromTheLanguageFileShowsNothingOrTheLocksOwnNumber()
		{
			Play.Start("intro");
			Host.SetLanguage(SystemLanguage.German);
			Play.Until(() => Play.Find<MainScreenOverlay>() != null, 2f, "the overlay");
			Host.Frames(2);
			Play.Until(() => GameObject.Find("parentsbutton").transform.lossyScale.x > 0.99f, 10f, "the parents' button");
			Play.Tap(GameObject.Find("parentsbutton").transform);
			string[] numbers = { "TWO", "THREE", "FOUR", "FIVE" };
			// The lock shows its count as a word, so "TWO" gives index 0 plus 2, that is 2 taps;
			// an unknown text gives -1 plus 2, that is 1, which the next assert rejects.
			int taps = System.Array.IndexOf(numbers, GameObject.Find("TextTapNumber").GetComponent<tk2dTextMesh>().text) + 2;
			Assert.True(taps >= 2);

			ParentsPageTests.TapLock(taps);
			Play.Until(() => Host.loadedScene == "parents" && !Loader.IsLoading(), 10f, "the parents' page");
			Assert.Equal("Ton", Caption("sound"));
			Assert.Equal("Musik", Caption("music"));
			// The German file has no promotion key, so the caption is empty rather than in
			// English.
			Assert.Equal(string.Empty, Caption("promotion"));
		}

		[Fact]
		public void AListenerHearsEachLoadOfANewLanguageOnce()
		{
			Fresh.Install();
			int heard = 0;
			LanguageLoadCallback listener = () => heard++;
			LanguageManager.AddListener(listener);
			// The same listener is added twice; the counts below show that it is still called once
			// per load.
			LanguageManager.AddListener(listener);

			LanguageManager.Load(SystemLanguage.English);
			// Loading the language that is already loaded calls no listener, so heard stays 1
			// until German is loaded.
			LanguageManager.Load(SystemLanguage.English);
			Assert.Equal(1, heard);
			LanguageManager.Load(SystemLanguage.German);
			Assert.Equal(2, heard);
			Assert.Equal("Ton", LanguageManager.GetSnippet("sound"));
		}
	}
}
