/*
 * Tests cross promotion: the panel opened from the intro's promotion screen, the older promotion
 * screens of the crosspromotion scene, and the web view scene. Serve starts PromotionServer on a
 * free port and points Scenes.promotionPort there; Unreachable points it at a port with no
 * listener. xUnit builds a new instance per test and calls Dispose after each, which puts the
 * default port back. The served data is checked where it ends up: PlayerPrefs keys, tk2dTextMesh
 * texts, image files cached under persistentDataPath, and the URLs in Host.openedUrls.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class CrossPromotionTests : IDisposable
	{
		/// <summary>
		/// The served games in list order; Assert.Equal compares in sequence, so the buttons must
		/// be found in this order.
		/// </summary>
		static readonly string[] Games = { "Farm Friends", "Zoo Keeper", "Train Station", "Fire Station", "Bakery", "Dentist", "Boat Harbour", "Space Station", "Bus Depot" };

		public void Dispose()
		{
			Scenes.promotionPort = PromotionServer.DefaultPort;
		}

		/// <summary>
		/// The promotion stand-in on a free port, where the game's server addresses lead.
		/// </summary>
		internal static PromotionServer Serve()
		{
			// Port 0 lets the system pick a free port, read back from server.port.
			PromotionServer server = PromotionServer.Start(0);
			Scenes.promotionPort = server.port;
			return server;
		}

		/// <summary>
		/// Points the promotion servers at a port where nothing listens.
		/// </summary>
		internal static void Unreachable()
		{
			// Binding port 0 on loopback gets a free port; stopping the listener leaves nothing
			// there, so connections to it fail.
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			Scenes.promotionPort = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
		}

		/// <summary>
		/// A tap on the promotion screen and the lock's count slide the panel in.
		/// </summary>
		internal static Transform OpenPanel()
		{
			// Uses the parents page lock helpers, opened from the "Screen" object.
			ParentsPageTests.TapLock(ParentsPageTests.OpenLock("Screen"));
			Transform panel = Play.Find<PromotionScene>().transform;
			// Exact 0 means the slide has finished.
			Play.Until(() => panel.position.x == 0f, 3f, "the promotion panel sliding in");
			return panel;
		}

		static Transform Game(string name)
		{
			// First throws when no button shows this name.
			return UnityEngine.Object.FindObjectsOfType(typeof(PromothionButton)).Cast<PromothionButton>()
				.Select(b => b.transform).First(b => b.Find("name").GetComponent<tk2dTextMesh>().text == name);
		}

		static Texture Picture(Transform item)
		{
			// mainTexture stays null until the picture has loaded.
			return item.Find("Image").renderer.material.mainTexture;
		}

		[Fact]
		public void TheServedGamesFillThePanelAndATapOpensTheirStoreLink()
		{
			using (Serve())
			{
				Play.Start("intro");
				Transform panel = OpenPanel();
				Assert.Equal("More games", GameObject.Find("Screen/Text").GetComponent<tk2dTextMesh>().text);
				// The stored uuid is expected to equal the device's unique identifier.
				Assert.Equal(SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString("uuid"));
				// The served review, subscribe and like links are stored under their PlayerPrefs
				// keys.
				Assert.Equal("market://details?id=example.studio.airport", PlayerPrefs.GetString("reviewUsLink"));
				Assert.Equal("http://news.studio.example/subscribe", PlayerPrefs.GetString("subscribeLink"));
				Assert.Equal("fb://page/1000", PlayerPrefs.GetString("facebooklikeapp"));

				Transform headline = Play.Find<HeadlinePromothion>().transform;
				Assert.Equal("Animal Hospital", headline.Find("name").GetComponent<tk2dTextMesh>().text);
				Assert.Equal("Our newest game", headline.Find("headline").GetComponent<tk2dTextMesh>().text);
				Assert.Equal(Games, UnityEngine.Object.FindObjectsOfType(typeof(PromothionButton)).Cast<PromothionButton>()
					.Select(b => b.transform.Find("name").GetComponent<tk2dTextMesh>().text));
				// Pictures arrive after the names, so the test waits for the last game's picture
				// before checking the cache.
				Play.Until(() => Picture(Game("Bus Depot")) != null, 5f, "the last game's picture");
				Assert.Equal(32, Picture(headline).width);
				foreach (string image in new[] { "hospital", "farm", "busdepot" })
				{
					// Each picture is cached as its name plus ".bytes" under persistentDataPath.
					Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, image + ".bytes")), image + " is not cached");
				}

				Play.Tap(Game("Zoo Keeper"));
				Play.Tap(headline);
				// Opened URLs are recorded in tap order: the game first, then the headline.
				Assert.Equal(new[] { "market://details?id=example.studio.zoo", "market://details?id=example.studio.hospital" }, Host.openedUrls);
				Play.NoExceptions();
			}
		}

		[Fact]
		public void APictureThatCannotBeCachedDoesNotHoldUpTheLaterGamesPictures()
		{
			using (Serve())
			{
				Play.Start("intro");
				// A directory with the cache file's name, so that picture cannot be written as a
				// file.
				Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "farm.bytes"));
				OpenPanel();
				Play.Until(() => Picture(Game("Bus Depot")) != null, 5f, "the last game's picture");
				// The blocked game's picture is still expected to show.
				Assert.NotNull(Picture(Game("Farm Friends")));
				Play.NoExceptions();
			}
		}

		[Fact]
		public void TheDeviceAcknowledgesTheServedUuidOnce()
		{
			using (Serve())
			{
				Play.Start("intro");
				Play.Until(() => PlayerPrefs.HasKey("uuid"), 5f, "the served uuid");
				// Single: the acknowledgement is logged exactly once.
				Assert.Single(Host.log, line => line == "Sending ACK for uuid " + SystemInfo.deviceUniqueIdentifier);
				Play.NoExceptions();
			}
		}

		/// <summary>
		/// Base of the image addresses in the hand-written lists below.
		/// </summary>
		const string Images = "http://gt.promo-server.example:8080/gameserver/images/";

		/// <summary>
		/// The intro with the panel in its test mode, which reads the list given, slid in.
		/// </summary>
		static void PanelList(string xml)
		{
			Play.Start("intro");
			Play.Until(() => Play.Find<PromotionScene>() != null, 2f, "the promotion panel");
			// The test flag and list are set before the panel opens, so it reads this list.
			Play.Find<PromotionScene>().testGame = true;
			Play.Find<PromotionScene>().xmlFile = xml;
			OpenPanel();
		}

		[Fact]
		public void AGamePictureMissingOnTheServerDoesNotHoldUpTheNextGamesPicture()
		{
			using (Serve())
			{
				PanelList("<games><crosspromotion><bigpromotion><name>Animal Hospital</name><image>" + Images + "hospital.png</image></bigpromotion>"
					+ "</crosspromotion><promotions><promotion><name>Lost Game</name><image>" + Images + "lost.png</image></promotion>"
					+ "<promotion><name>Farm Friends</name><image>" + Images + "farm.png</image></promotion></promotions></games>");
				// Waits for the game after the missing picture; the missing one stays null.
				Play.Until(() => Picture(Game("Farm Friends")) != null, 5f, "the next game's picture");
				Assert.Null(Picture(Game("Lost Game")));
			}
		}

		[Fact]
		public void AHeadlineGameWrittenWithoutLineBreaksShowsAllItsFields()
		{
			using (Serve())
			{
				// The whole headline entry is one string with no line breaks between its fields.
				PanelList("<games><crosspromotion><bigpromotion><name>Animal Hospital</name>"
					+ "<image>" + Images + "hospital.png</image><tag>new</tag>"
					+ "<headline>Our newest game</headline><url>market://details?id=example.studio.hospital</url></bigpromotion>"
					+ "</crosspromotion><promotions><promotion><name>Farm Friends</name></promotion></promotions></games>");
				Transform headline = Play.Find<HeadlinePromothion>().transform;
				Assert.Equal("Animal Hospital", headline.Find("name").GetComponent<tk2dTextMesh>().text);
				Assert.Equal("Our newest game", headline.Find("headline").GetComponent<tk2dTextMesh>().text);
				Play.Until(() => Picture(headline) != null, 5f, "the headline's picture");
				Play.Tap(headline);
				Assert.Equal(new[] { "market://details?id=example.studio.hospital" }, Host.openedUrls);
			}
		}

		[Fact]
		public void SwipingBringsTheLastGamesIntoViewAndTheCrossOrBackClosesThePanel()
		{
			using (Serve())
			{
				Play.Start("intro");
				Transform panel = OpenPanel();
				Transform last = Game("Bus Depot");
				// Scale 1 means the games have finished popping up.
				Play.Until(() => last.localScale.x == 1f, 1f, "the games popping up");
				Assert.True(last.collider.bounds.max.x > 6f);

				// A three-unit leftward drag along y -3.6, across the game row.
				Host.Drag(Play.ScreenOf(new Vector3(2f, -3.6f, 0f)), Play.ScreenOf(new Vector3(-1f, -3.6f, 0f)), 0.5f);
				Host.Run(3f);
				// After three seconds the last game's right edge must settle between 5.07 and
				// 5.17, and the drag must not count as a tap.
				Assert.InRange(last.collider.bounds.max.x, 5.07f, 5.17f);
				Assert.Empty(Host.openedUrls);

				Play.Tap(GameObject.Find("Banner/Cross").transform);
				// Sliding out ends with the panel at x 12.
				Play.Until(() => panel.position.x == 12f, 2f, "the panel sliding out");

				OpenPanel();
				Host.PressKey(KeyCode.Escape);
				Play.Until(() => panel.position.x == 12f, 2f, "the panel sliding out");
				// Escape closes the panel without quitting the application.
				Assert.False(Host.quit);
				Play.NoExceptions();
			}
		}

		[Fact]
		public void WithTheServerUnreachableTheScreenKeepsLoadingAndNeverShows()
		{
			Unreachable();

			Play.Start("intro");
			// Waits for the failed request's log line, then runs three more seconds.
			Play.Until(() => Host.log.Any(line => line.StartsWith("WWW Error: ")), 5f, "the failed request");
			Host.Run(3f);
			// The screen stays at scale 0 with its loading image, and no uuid or game buttons
			// appear.
			Assert.Equal(0f, GameObject.Find("Screen").transform.localScale.x);
			Assert.True(GameObject.Find("Screen/LoadingImage").renderer.enabled);
			Assert.False(GameObject.Find("Screen/PromotionalImage").renderer.enabled);
			Assert.False(PlayerPrefs.HasKey("uuid"));
			Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(PromothionButton)));
			Play.NoExceptions();
		}

		[Fact]
		public void WithPromotionsTurnedOffOnTheParentsPageTheScreenStaysHidden()
		{
			using (Serve())
			{
				Play.Start("intro");
				ParentsPageTests.OpenParentsPage();
				Play.Tap(GameObject.Find("promotiontoggle").transform);
				// The toggle writes 0; the default of 1 means a missing key would fail here.
				Assert.Equal(0, PlayerPrefs.GetInt("showpromotion", 1));

				Play.Tap(GameObject.Find("HomeButton").transform);
				Play.Until(() => Host.loadedScene == "intro" && !Loader.IsLoading(), 8f, "the intro");
				// Even once its picture is enabled, the screen is expected to stay at scale 0.
				Play.Until(() => GameObject.Find("Screen/PromotionalImage").renderer.enabled, 5f, "the promotion picture");
				Host.Run(2f);
				Assert.Equal(0f, GameObject.Find("Screen").transform.localScale.x);
				Play.NoExceptions();
			}
		}

		static bool[] Balls()
		{
			// One selectedBall per page; an enabled renderer marks the current page.
			return Enumerable.Range(0, 3).Select(i => GameObject.Find("PageBalls/Ball" + i + "/selectedBall").renderer.enabled).ToArray();
		}

		static bool Shown(string screen)
		{
			Renderer picture = GameObject.Find(screen + "/PromotionalImage").renderer;
			// A screen counts as shown only with its renderer on and a texture set.
			return picture.enabled && picture.sharedMaterial.mainTexture != null;
		}

		/// <summary>
		/// A quick swipe across the middle of the pages' bottom, by the given world distance.
		/// </summary>
		static void Swipe(float x)
		{
			// Centred on x 0 at y -2.5: Swipe(-4f) drags from x 2 to x -2, to the next page.
			Host.Drag(Play.ScreenOf(new Vector3(-x / 2f, -2.5f, 0f)), Play.ScreenOf(new Vector3(x / 2f, -2.5f, 0f)), 0.5f);
			Host.Run(1f);
		}

		[Fact]
		public void TheOlderScreensShowTheGameOfTheirOwnListInTheDeviceLanguageAndATapOpensIt()
		{
			using (Serve())
			{
				Play.Start("crosspromotion");
				// The language is set after the scene starts, and both screens are expected in
				// German.
				Host.SetLanguage(SystemLanguage.German);
				Play.Until(() => Shown("Screen") && Shown("TVScreen"), 5f, "both screens' pictures");
				foreach (string screen in new[] { "Screen", "TVScreen" })
				{
					Assert.Equal("Spiel Tierklinik", GameObject.Find(screen + "/Text").GetComponent<tk2dTextMesh>().text);
					Assert.False(GameObject.Find(screen + "/LoadingImage").renderer.enabled);
				}
				// Here the stored uuid is 32 lowercase hex digits.
				Assert.Matches("^[0-9a-f]{32}$", PlayerPrefs.GetString("uuid"));
				Assert.Equal("market://details?id=example.studio.airport", PlayerPrefs.GetString("reviewUsLink"));

				Play.Tap(GameObject.Find("Screen").transform);
				Assert.Equal(new[] { "market://details?id=example.studio.hospital" }, Host.openedUrls);
				Play.NoExceptions();
			}
		}

		[Fact]
		public void SwipingPagesMovesThePageBallUpToTheLastPageAndBack()
		{
			using (Serve())
			{
				Play.Start("crosspromotion");
				Transform tv = GameObject.Find("TVScreen").transform;
				// Two frames before the page balls are read.
				Host.Frames(2);
				Assert.Equal(new[] { true, false, false }, Balls());

				Swipe(-4f);
				Assert.Equal(new[] { false, true, false }, Balls());
				// After one left swipe the TV screen sits centred within 0.01.
				Assert.InRange(tv.position.x, -0.01f, 0.01f);
				Play.Until(() => Shown("TVScreen") && tv.localScale.x == 1f, 3f, "the check screen popping up");
				Play.Tap(tv);
				Assert.Equal(new[] { "market://details?id=example.studio.hospital" }, Host.openedUrls);

				Swipe(-4f);
				Swipe(-4f);
				// Three left swipes reach the last of three pages; one right swipe goes back to
				// the second.
				Assert.Equal(new[] { false, false, true }, Balls());
				Swipe(4f);
				Assert.Equal(new[] { false, true, false }, Balls());
				Play.NoExceptions();
			}
		}

		[Fact]
		public void AnUpSwipeOnTheListPageScrollsTheGamesToTheirEndAndKeepsThePage()
		{
			Play.Start("crosspromotion");
			Swipe(-4f);
			Swipe(-4f);
			Transform games = GameObject.Find("GameList/contentcontainer").transform;
			// An upward drag from y -2 to y 1; after eight seconds the list's bottom edge must lie
			// between -3.86 and -3.83 and the page must not change.
			Host.Drag(Play.ScreenOf(new Vector3(0f, -2f, 0f)), Play.ScreenOf(new Vector3(0f, 1f, 0f)), 0.5f);
			Host.Run(8f);
			Assert.InRange(games.collider.bounds.min.y, -3.86f, -3.83f);
			Assert.Equal(new[] { false, false, true }, Balls());
			Play.NoExceptions();
		}

		[Fact]
		public void TheWebViewOpensItsPageAfterItsClipAndItsCloseButtonHidesIt()
		{
			Play.Start("webview");
			Camera camera = Play.Find<CrossPromoWebView>().GetComponentInChildren<Camera>();
			Transform close = GameObject.Find("WebView/closebutton").transform;
			Host.Frame();
			// Not shown after the first frame, but within one second.
			Assert.False(Host.webViewShown);
			Play.Until(() => Host.webViewShown, 1f, "the web view");
			Assert.Equal(new[] { ScenesCrossPromotion.WebPage }, Host.webViewUrls);
			// The close button's right edge, through the web view's own camera, must land between
			// 1023 and 1025 screen pixels.
			Assert.InRange(Play.ScreenOf(close.collider.bounds.max, camera).x, 1023f, 1025f);

			Host.Pause(true);
			Host.Pause(false);
			// Pausing and resuming opens the same page a second time.
			Assert.Equal(2, Host.webViewUrls.Count(url => url == ScenesCrossPromotion.WebPage));
			Play.Tap(close, camera);
			Assert.False(Host.webViewShown);
			// The close button also removes the CrossPromoWebView object.
			Assert.Null(Play.Find<CrossPromoWebView>());
			Play.NoExceptions();
		}
	}
}
