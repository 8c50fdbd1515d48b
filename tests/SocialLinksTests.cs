using System;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class SocialLinksTests : IDisposable
	{
		public void Dispose()
		{
			Scenes.promotionPort = PromotionServer.DefaultPort;
		}

		/// <summary>
		/// The intro fetches the links from the promotion stand-in; then the parents' page.
		/// </summary>
		static void ParentsPageWithServedLinks()
		{
			Play.Start("intro");
			// Once this key is stored, the served links have been fetched.
			Play.Until(() => PlayerPrefs.HasKey("facebooklikeapp"), 5f, "the served links");
			ParentsPageTests.OpenParentsPage();
		}

		static void Tap(string button)
		{
			Play.Tap(GameObject.Find(button).transform);
		}

		[Fact]
		public void TheParentsPageButtonsOpenTheServedLinksTheLikeButtonTryingTheAppFirst()
		{
			using (CrossPromotionTests.Serve())
			{
				ParentsPageWithServedLinks();
				Tap("LikeButton");
				// On Android the app link is parsed but no activity is started, so the served web
				// page opens next, followed by the store link from ReviewUsButton.
				Assert.Contains("android.net.Uri.parse(fb://page/1000)", Host.androidCalls);
				Assert.DoesNotContain(Host.androidCalls, call => call.Contains("startActivity"));
				Tap("ReviewUsButton");
				Assert.Equal(new[] { "http://facebook.studio.example/airport", "market://details?id=example.studio.airport" }, Host.openedUrls);
				Play.NoExceptions();
			}
		}

		[Fact]
		public void OnTheIPhoneTheLikeButtonOpensTheAppLinkAndTheWebPageOnlyIfTheGameStaysOn()
		{
			using (CrossPromotionTests.Serve())
			{
				ParentsPageWithServedLinks();
				Host.SetPlatform(RuntimePlatform.IPhonePlayer, false);
				Tap("LikeButton");
				// A pause and resume right after the tap mean the app link was taken, so no web
				// page follows.
				Host.Pause(true);
				Host.Pause(false);
				Host.Run(1.5f);
				Assert.Equal(new[] { "fb://page/1000" }, Host.openedUrls);

				// With no pause, the web page opens within the 1.5 seconds after the app link.
				Tap("LikeButton");
				Host.Run(1.5f);
				Assert.Equal(new[] { "fb://page/1000", "fb://page/1000", "http://facebook.studio.example/airport" }, Host.openedUrls);
				Assert.Empty(Host.androidCalls);
			}
		}

		[Fact]
		public void OnTheIPhoneAPauseBeforeTheTapDoesNotKeepTheLikeButtonFromOpeningTheWebPage()
		{
			CrossPromotionTests.Unreachable();

			Play.Start("intro");
			ParentsPageTests.OpenParentsPage();
			Host.SetPlatform(RuntimePlatform.IPhonePlayer, false);
			// Here the pause comes before the tap, so it does not stop the web page from opening.
			Host.Pause(true);
			Host.Pause(false);
			Tap("LikeButton");
			Host.Run(1.5f);
			Assert.Equal(new[] { "http://facebook.studio.example" }, Host.openedUrls);
		}

		[Fact]
		public void WithoutServedLinksTheButtonsOpenTheirOwn()
		{
			CrossPromotionTests.Unreachable();

			Play.Start("intro");
			ParentsPageTests.OpenParentsPage();
			Tap("LikeButton");
			Tap("ReviewUsButton");
			Assert.Empty(Host.androidCalls);
			Assert.Equal("http://facebook.studio.example", Host.openedUrls[0]);
			// The game's own review link carries pid first and gid last.
			Assert.StartsWith("http://review.studio.example/airport?pid=googleplay_", Host.openedUrls[1]);
			Assert.EndsWith("&gid=1", Host.openedUrls[1]);
		}

		[Fact]
		public void TheSubscribeButtonOpensTheServedLinkOnceItIsStored()
		{
			using (CrossPromotionTests.Serve())
			{
				Play.Start("intro");
				CrossPromotionTests.OpenPanel();
				// On the first start the link is only fetched, so the tap opens nothing. After a
				// restart the stored link and label are used.
				Tap("SubscribeButton");
				Assert.Empty(Host.openedUrls);

				Play.Restart("intro");
				CrossPromotionTests.OpenPanel();
				Assert.Equal("Get our news", GameObject.Find("SubscribeButton/text").GetComponent<tk2dTextMesh>().text);
				Tap("SubscribeButton");
				Assert.Equal(new[] { "http://news.studio.example/subscribe" }, Host.openedUrls);
				Play.NoExceptions();
			}
		}

		[Fact]
		public void OffAndroidTheLauncherReturnsFalseAndCallsNoJava()
		{
			Fresh.Install();
			Host.SetPlatform(RuntimePlatform.IPhonePlayer, false);
			// Off Android the launcher returns false and makes no Java call.
			Assert.False(AndroidFacebookLauncher.OpenUrl("fb://page/1000"));
			Assert.Empty(Host.androidCalls);
		}
	}
}
