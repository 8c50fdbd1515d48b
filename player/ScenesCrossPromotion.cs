using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The maker's older cross-promotion screens: pages swiped sideways with a row of page balls,
	/// holding the promotion screen (CrossPromotionScript's game), the server check screen
	/// (AmazonCrossPromotionScript's) and a list of games swiped up and down; and the web view
	/// over the game.
	/// </summary>
	public static class ScenesCrossPromotion
	{
		/// <summary>
		/// The game id that the older screens ask the promotion server with (an inspector field).
		/// </summary>
		public const int GameId = 2;

		/// <summary>
		/// The page that the web view shows; no script of the game sets CrossPromoWebView.pageURL.
		/// </summary>
		public const string WebPage = "http://games.studio.example/";

		const float Page = 10.24f;

		[Scene("crosspromotion")]
		static void CrossPromotion()
		{
			Camera camera = Build.Camera("Camera", null, 0f, 0f, 3.84f, 0f, true);
			Build.Object("CrossPromotion", null).AddComponent<CrossPromotionScript>().gameId = GameId;
			Build.Object("AmazonCrossPromotion", null).AddComponent<AmazonCrossPromotionScript>().gameId = GameId;

			GameObject swipe = Build.Object("PagedSwipe", null);
			Build.Box(swipe, Page, 7.68f);
			swipe.AddComponent<UnityInputDetectorBehaviour>();
			GameObject content = Build.Object("contentcontainer", swipe);
			Build.Box(content, 3f * Page, 7.68f).center = new Vector3(Page, 0f, 0f);
			PromotionScreen("Screen", content, 0f).gameObject.AddComponent<ScreenPromotionScript>();
			Animation tv = PromotionScreen("TVScreen", content, Page);
			ScenesOverlay.Pop(tv.clip, string.Empty, 0f, 0.5f);
			tv.gameObject.AddComponent<CheckforTV>();
			GameList(content, 2f * Page);
			CrossPagedSwipeContainer paged = swipe.AddComponent<CrossPagedSwipeContainer>();
			paged.isVertical = false;
			Serialized(paged, "cameraToUse", camera);
			Serialized(paged, "fitHorizontallyToCamera", true);

			GameObject row = Build.Object("PageBalls", null, -0.4f, -3.3f, -1f);
			List<CrossSwipePageBall> balls = new List<CrossSwipePageBall>();
			for (int i = 0; i < 3; i++)
			{
				GameObject ball = Build.Object("Ball" + i, row, 0.4f * i, 0f, 0f);
				Build.Sprite(ball, "PageBall", 0.3f, 0.3f);
				Build.Sprite("selectedBall", ball, 0f, 0f, -0.1f, 0.3f, 0.3f);
				balls.Add(ball.AddComponent<CrossSwipePageBall>());
			}
			PromotionSwipePages pages = row.AddComponent<PromotionSwipePages>();
			pages.pagedSwipe = paged;
			pages.pageBalls = balls;
		}

		/// <summary>
		/// Sets a script's private serialized field, as the inspector does.
		/// </summary>
		static void Serialized(Component script, string field, object value)
		{
			script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
		}

		/// <summary>
		/// A promotion screen at the page's x: the picture, the loading sprite and the text that its
		/// script finds by name, and its show clip (no curves unless added).
		/// </summary>
		static Animation PromotionScreen(string name, GameObject content, float x)
		{
			GameObject screen = Build.Object(name, content, x, 0.6f, -0.1f);
			Build.Box(screen, 4f, 3f);
			screen.AddComponent<UnityInputDetectorBehaviour>();
			ScenesOverlay.Image("PromotionalImage", screen, 0f, 0.2f, 3.6f, 2.4f).renderer.enabled = false;
			Build.AnimatedSprite(Build.Object("LoadingImage", screen, 0f, 0.2f, -0.1f), 0.5f, 0.5f, "Loading", 8, 12f, false);
			Build.Text("Text", screen, string.Empty).transform.localPosition = new Vector3(0f, -1.2f, -0.05f);
			Animation show = Build.Animation(screen, name + "Show", 0.5f);
			show.playAutomatically = false;
			return show;
		}

		/// <summary>
		/// A column of the maker's games, taller than the screen, swiped up and down.
		/// </summary>
		static void GameList(GameObject content, float x)
		{
			GameObject list = Build.Object("GameList", content, x, 0f, -0.1f);
			Build.Box(list, Page, 7.68f);
			list.AddComponent<UnityInputDetectorBehaviour>();
			GameObject games = Build.Object("contentcontainer", list);
			Build.Box(games, 4f, 12f).center = new Vector3(0f, -2.16f, 0f);
			for (int i = 0; i < 5; i++)
			{
				Build.Sprite("Game" + (i + 1), games, 0f, 2.64f - 2.4f * i, -0.1f, 3f, 2f);
			}
			list.AddComponent<SwipeContainer>().fitCamera = true;
		}

		/// <summary>
		/// The web view over the game: its own camera, the close button and a frame picture; its
		/// clip plays before the view opens.
		/// </summary>
		[Scene("webview")]
		static void WebView()
		{
			GameObject view = Build.Object("WebView", null, 0f, 0f, -5f);
			Build.Box(view, Page, 7.68f);
			Build.Camera("WebViewCamera", view, 0f, 0f, 3.84f, 10f, false);
			ScenesOverlay.Image("Frame", view, 0f, 0f, Page, 7.68f);
			GameObject close = Build.Object("closebutton", view, 4.4f, 3.3f, -0.1f);
			Build.Sprite(close, "CloseButton", 0.8f, 0.8f);
			Build.Box(close, 0.8f, 0.8f);
			close.AddComponent<UnityInputDetectorBehaviour>();
			Build.Animation(view, "WebViewShow", 0.5f).playAutomatically = false;
			CrossPromoWebView.pageURL = WebPage;
			view.AddComponent<CrossPromoWebView>();
		}
	}
}
