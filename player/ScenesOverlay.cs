using UnityEngine;

namespace Player
{
	/// <summary>
	/// The intro's overlay (the parents' button, the promotion screen, the parental lock and the
	/// promotion panel that slides in over the intro) and the parents' page behind the lock.
	/// </summary>
	public static class ScenesOverlay
	{
		/// <summary>
		/// Where the promotion panel waits, to the right of the screen, until it slides in.
		/// </summary>
		const float PanelOutX = 12f;

		[Scene("mainscreenoverlay")]
		static void Overlay()
		{
			GameObject overlay = Build.Object("MainScreenOverlay", null, 0f, 0f, -5f);
			GameObject parents = Build.Object("parentsbutton", overlay, -4.4f, 3.1f, 0f);
			Build.Sprite(parents, "ParentsButton", 1.2f, 1f);
			Build.Box(parents, 1.2f, 1f);
			parents.AddComponent<UnityInputDetectorBehaviour>();
			Build.Sound("PopUpSound", parents, 0.3f);
			Animation show = Build.Animation(overlay, "MainScreenOverlayShow", 1f, 0.6f, "OnParentButtonAnimation");
			show.playAutomatically = false;
			Pop(show.clip, "parentsbutton", 0.4f, 0.7f);

			GameObject screen = Build.Object("Screen", overlay, 3.9f, 2.55f, 0f);
			Build.Box(screen, 2.2f, 1.6f);
			screen.AddComponent<UnityInputDetectorBehaviour>();
			Image("PromotionalImage", screen, 0f, 0.1f, 2f, 1.2f).renderer.enabled = false;
			Build.AnimatedSprite(Build.Object("LoadingImage", screen, 0f, 0.1f, -0.1f), 0.5f, 0.5f, "Loading", 8, 12f, false);
			Build.Sound("PopUpSound", screen, 0.3f);
			MultiText("Text", screen, 0f, -0.65f, string.Empty);
			Animation popUp = Build.Animation(screen, "ScreenShow", 0.5f, 0.05f, "OnScreenAnimation");
			popUp.playAutomatically = false;
			Pop(popUp.clip, string.Empty, 0f, 0.4f);
			screen.AddComponent<ScreenPromotionScript2>();
			overlay.AddComponent<MainScreenOverlay>();

			LockWindow();
			Build.Object("CrossPromotion", null).AddComponent<CrossPromotionScript2>();
			PromotionPanel();
		}

		/// <summary>
		/// The window that asks for a number of taps; it pops up over the screen's middle.
		/// </summary>
		static void LockWindow()
		{
			GameObject parentLock = Build.Object("ParentLock", null, 0f, 0f, -6f);
			Build.Sprite("Window", parentLock, 0f, 0f, 0.1f, 5f, 3.6f);
			GameObject tapArea = Build.Object("TapArea", parentLock, 0f, -0.3f, 0f);
			Build.Box(tapArea, 4.6f, 2.4f);
			tapArea.AddComponent<UnityInputDetectorBehaviour>();
			GameObject close = Build.Object("CloseButton", parentLock, 2.3f, 1.6f, -0.1f);
			Build.Sprite(close, "LockCloseButton", 0.8f, 0.8f);
			Build.Box(close, 0.8f, 0.8f);
			close.AddComponent<UnityInputDetectorBehaviour>();
			MultiText("TextTapNumber", Build.Object("Text", parentLock, 0f, 1.2f, -0.1f), 0f, 0f, string.Empty);
			Build.Object("LockParticles", parentLock).AddComponent<ParticleEmitter>();
			Build.Sound("LockSound", parentLock, 0.3f);
			parentLock.AddComponent<ParentLock>();
		}

		/// <summary>
		/// The cross-promotion panel: its own camera over the intro's, a banner with the subscribe
		/// button and the close cross, the headline game and the grid of games on a swipe
		/// container. Its clips slide it in from the right and out again.
		/// </summary>
		static void PromotionPanel()
		{
			Build.Camera("PromotionCamera", null, 0f, 0f, 3.84f, 5f, false).gameObject.AddComponent<PromotionCamera>();

			GameObject panel = Build.Object("PromotionScene", null, PanelOutX, 0f, -8f);
			Build.Sprite("Background", panel, 0f, 0f, 0.5f, 10.24f, 7.68f);
			GameObject swipe = Build.Object("SwipeContainerExample", panel, 0f, 0f, 0.3f);
			Build.Box(swipe, 10.24f, 7.68f);
			swipe.AddComponent<UnityInputDetectorBehaviour>();
			// The content starts as the headline's column, 2.7 wide, at the frame's left edge;
			// PromotionScene widens it to the right as the grid grows.
			GameObject content = Build.Object("contentcontainer", swipe, -3.77f, -0.4f, -0.1f);
			Build.Box(content, 2.7f, 6.2f);
			Build.Point("leftCollider", content, -1.35f, 0f, 0f);
			Transform first = Build.Point("FirstPrefabPoint", content, 3.15f, 2.25f, -0.1f);
			Headline(content);
			swipe.AddComponent<PromotionSwipeContainer>().isVertical = false;

			Build.Box(Build.Object("ColliderWall", panel, 0f, 0f, -1f), 10.24f, 7.68f);
			GameObject banner = Build.Object("Banner", panel, 0f, 3.35f, -0.5f);
			GameObject cross = Build.Object("Cross", banner, 4.6f, 0f, 0f);
			Build.Sprite(cross, "Cross", 0.8f, 0.8f);
			Build.Box(cross, 0.8f, 0.8f);
			cross.AddComponent<UnityInputDetectorBehaviour>();
			banner.AddComponent<CrossPromotionBanner>();
			GameObject subscribe = Build.Object("SubscribeButton", panel, -3.9f, 3.35f, -0.5f);
			Build.Box(subscribe, 2.2f, 0.8f);
			subscribe.AddComponent<UnityInputDetectorBehaviour>();
			MultiText("text", subscribe, 0f, 0f, string.Empty);
			subscribe.AddComponent<SubscribeButton>();

			Animation slide = Build.Animation(panel, "crosspromotionslidein", 0.5f, 0f, "EnableAllCollider", 0.5f, "SlideInEnd");
			Build.Animation(panel, "crosspromotionslideout", 0.5f, 0f, "DisableAllCollider", 0.5f, "SlideOutEnd");
			slide.playAutomatically = false;
			slide["crosspromotionslidein"].clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x",
				new AnimationCurve(new Keyframe(0f, PanelOutX), new Keyframe(0.5f, 0f)));
			slide["crosspromotionslideout"].clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x",
				new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, PanelOutX)));

			PromotionScene scene = panel.AddComponent<PromotionScene>();
			scene.promothionPrefab = GameButton();
			scene.firstPrefabPoint = first;
			scene.verticalDistance = 0.3f;
			scene.horizontalDistance = 0.5f;
		}

		static void Headline(GameObject content)
		{
			GameObject headline = Build.Object("HeadlinePromothion", content, 0f, 0f, -0.1f);
			Build.Box(headline, 2.4f, 4f);
			Image("Image", headline, 0f, 0.4f, 2.2f, 2.2f);
			MultiText("name", headline, 0f, -1.2f, string.Empty);
			MultiText("headline", headline, 0f, 1.75f, string.Empty);
			headline.AddComponent<PromotionSwipeContainerItem>();
			headline.AddComponent<HeadlinePromothion>();
		}

		/// <summary>
		/// One game of the grid, the prefab that PromotionScene makes a button of for each game.
		/// </summary>
		static GameObject GameButton()
		{
			GameObject button = new GameObject("PromothionButton");
			Build.Box(button, 2.6f, 1.2f);
			Image("Image", button, -0.75f, 0f, 1f, 1f);
			MultiText("name", button, 0.5f, 0f, string.Empty);
			button.AddComponent<PromotionSwipeContainerItem>();
			button.AddComponent<PromothionButton>();
			return Host.Prefab(button);
		}

		/// <summary>
		/// The parents' page: the sound, music and promotion switches, the home button, and the
		/// like and review buttons.
		/// </summary>
		[Scene("parents")]
		static void Parents()
		{
			Build.Camera("Camera", null, 0f, 0f, 3.84f, 0f, true);
			GameObject page = Build.Object("ParentsPage", null);
			Build.Sprite("Background", page, 0f, 0f, 5f, 10.24f, 7.68f);
			GameObject home = Build.Object("HomeButton", page, 4.4f, 3.2f, -1f);
			Build.Sprite(home, "HomeButton", 1f, 1f);
			Build.Box(home, 1f, 1f);
			home.AddComponent<UnityInputDetectorBehaviour>();
			Toggle("promotiontoggle", page, 1.2f);
			Toggle("soundtoggle", page, 0f);
			Toggle("musictoggle", page, -1.2f);
			Label("promotion", page, 1.2f);
			Label("sound", page, 0f);
			Label("music", page, -1.2f);

			GameObject like = Build.Object("LikeButton", page, -3.5f, -2.8f, -1f);
			Build.Sprite(like, "LikeButton", 1.6f, 0.8f);
			Build.Box(like, 1.6f, 0.8f);
			like.AddComponent<UnityInputDetectorBehaviour>();
			like.AddComponent<LikeButton>();
			GameObject review = Build.Object("ReviewUsButton", page, -1.5f, -2.8f, -1f);
			Build.Sprite(review, "ReviewUsButton", 1.6f, 0.8f);
			Build.Box(review, 1.6f, 0.8f);
			review.AddComponent<UnityInputDetectorBehaviour>();
			review.AddComponent<ReviewUsButton>().reviewUsLink = "http://review.studio.example/airport";
			page.AddComponent<ParentsPageManager2>();
		}

		/// <summary>
		/// A switch's caption, in the device's language: the text starts as its snippet's key.
		/// </summary>
		static void Label(string snippet, GameObject page, float y)
		{
			Build.Text(snippet + "label", Build.Object(snippet + "caption", page, -1.5f, y, -1f), snippet).gameObject.AddComponent<tk2dLanguageSnippet>();
		}

		/// <summary>
		/// A switch that slides its knob from the off place to "onposition"; its text says on or off.
		/// </summary>
		static void Toggle(string name, GameObject page, float y)
		{
			GameObject toggle = Build.Object(name, page, 1.5f, y, -1f);
			Build.Sprite("Slot", toggle, 0f, 0f, 0.1f, 2f, 0.8f);
			Build.Box(toggle, 2f, 0.8f);
			toggle.AddComponent<UnityInputDetectorBehaviour>();
			GameObject knob = Build.Object("switch", toggle, -0.5f, 0f, -0.1f);
			Build.Sprite(knob, "SwitchKnob", 1f, 0.8f);
			MultiText("text", knob, 0f, 0f, string.Empty);
			Build.Point("onposition", toggle, 0.5f, 0f, -0.1f);
			toggle.AddComponent<OptionToggleButton2>();
		}

		static tk2dMultiFontTextMesh MultiText(string name, GameObject parent, float x, float y, string text)
		{
			tk2dTextMesh mesh = Build.Text(name, parent, text);
			mesh.transform.localPosition = new Vector3(x, y, -0.05f);
			return mesh.gameObject.AddComponent<tk2dMultiFontTextMesh>();
		}

		/// <summary>
		/// A quad that shows a downloaded picture (TexturePlane), of the size given.
		/// </summary>
		internal static TexturePlane Image(string name, GameObject parent, float x, float y, float width, float height)
		{
			GameObject image = Build.Object(name, parent, x, y, -0.05f);
			image.transform.localScale = new Vector3(width, height, 1f);
			image.AddComponent<MeshRenderer>();
			return image.AddComponent<TexturePlane>();
		}

		/// <summary>
		/// The clip grows the object at path from nothing to its size between the times given.
		/// </summary>
		internal static void Pop(AnimationClip clip, string path, float from, float to)
		{
			AnimationCurve curve = new AnimationCurve(new Keyframe(from, 0f), new Keyframe(to, 1f));
			clip.SetCurve(path, typeof(Transform), "localScale.x", curve);
			clip.SetCurve(path, typeof(Transform), "localScale.y", curve);
		}
	}
}
