/*
 * Checks whether the intro's expansion-file screen is up by reading the first Renderer and
 * tk2dTextMesh under the OBBDownloader. It tries three setups: no googleplay resource, a Windows
 * editor platform, and the default start. In the default start the screen must outlast a pause and
 * resume while no main .obb file exists in the obb folder under persistentDataPath. Once such a
 * file is written, the next pause and resume must hide it.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// The expansion-file screen in the intro, on each platform branch that OBBDownloader takes.
	/// </summary>
	public class ExpansionFileTests
	{
		static bool Shown()
		{
			return Play.Find<OBBDownloader>().GetComponentInChildren<Renderer>().enabled;
		}

		static string Text()
		{
			return Play.Find<OBBDownloader>().GetComponentInChildren<tk2dTextMesh>().text;
		}

		[Fact]
		public void WithoutAPlatformFileTheScreenHidesAtOnce()
		{
			Fresh.Install();
			Player.Scenes.Register();
			// With the googleplay resource registered as null, the screen must already be hidden
			// after one frame and no fetch line may appear in the log.
			Host.RegisterResource("googleplay", null);
			Host.LoadScene("intro");
			Host.Frame();

			Assert.False(Shown());
			Assert.DoesNotContain("Fetching OBB", Host.log);
		}

		[Fact]
		public void InTheEditorTheFakeDownloadShowsItsMessageThenHides()
		{
			Fresh.Install();
			Player.Scenes.Register();
			Host.RegisterResource("googleplay", null);
			Host.SetPlatform(RuntimePlatform.WindowsEditor, true);
			Host.LoadScene("intro");
			Host.Frame();

			Assert.True(Shown());
			Assert.Equal("Downloading additional game content...", Text());
			// The fake download's message stays for a while; 3.1 s of play is taken as long enough
			// for it to end and the screen to hide.
			Host.Run(3.1f);
			Assert.False(Shown());
		}

		[Fact]
		public void OnGooglePlayTheScreenStaysUntilTheMainExpansionFileIsThere()
		{
			Play.Start("intro");
			Host.Frame();

			Assert.True(Shown());
			Assert.Equal("Downloading additional game content...", Text());
			Assert.Contains("Warning: GooglePlayDownloader: the licence server cannot be reached; the expansion file is not downloaded.", Host.log);
			Host.Pause(true);
			Host.Pause(false);
			Assert.True(Shown());

			string folder = Path.Combine(Application.persistentDataPath, "Android/obb/com.example.airport");
			Directory.CreateDirectory(folder);
			// The file is left empty: the test needs only that a file with the main expansion name
			// exists in that folder before the next resume.
			File.WriteAllText(Path.Combine(folder, "main.1.com.example.airport.obb"), string.Empty);
			Host.Pause(true);
			Host.Pause(false);
			Assert.False(Shown());
			Play.NoExceptions();
		}
	}
}
