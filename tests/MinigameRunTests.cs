using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// A minigame's run from the hub: played to its end it is counted and reported finished; left
	/// by the back button it is reported cancelled and not counted. The tracker stand-in gets the
	/// reports at the address that the promotion server would hand out.
	/// </summary>
	public class MinigameRunTests
	{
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
	}
}
