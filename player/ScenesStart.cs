/*
 * Builds the scenes that lead from launch to the intro, plus the loader overlay, in code. Each
 * Scene method creates its objects through the Build helpers, sets their fields and adds the
 * behaviours that run them; the empty scene builds nothing. The class has no fields, so the
 * methods share no state and can run in any order.
 */
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The scenes on the way from the start to the hub: the splash logos, the intro, and the
	/// loader overlay with the empty scene it passes through.
	/// </summary>
	public static class ScenesStart
	{
		[Scene("splash")]
		static void Splash()
		{
			// Every camera in this file passes 3.84, half the 7.68 height of the intro and loader
			// backgrounds.
			Build.Camera("Camera", null, 0f, 0f, 3.84f, 0f, true);
			GameObject logo = Build.Object("SplashLogo", null);
			// This clip does not start by itself, so nothing moves until something plays it. The
			// logo scene's clip leaves playAutomatically as it is.
			Build.Animation(logo, "LogoAnimation", 2f).playAutomatically = false;
			// The complete logo starts hidden. The two 2-wide halves at x -1 and 1 cover -2 to 2,
			// the same span as this 4-wide sprite at the centre.
			Build.Sprite("LogoComplete", logo, 0f, 0f, 0f, 4f, 2f).renderer.enabled = false;
			Build.Sprite("LogoPieceLeft", logo, -1f, 0f, 0f, 2f, 2f);
			Build.Sprite("LogoPieceRight", logo, 1f, 0f, 0f, 2f, 2f);
			logo.AddComponent<ZenleTixLogoScript>();
		}

		/// <summary>
		/// The other splash: it waits for its animation, then loads the intro.
		/// </summary>
		[Scene("logo")]
		static void Logo()
		{
			Build.Camera("Camera", null, 0f, 0f, 3.84f, 0f, true);
			GameObject logo = Build.Object("Logo", null);
			Build.Sprite(logo, "Logo", 4f, 2f);
			Build.Animation(logo, "LogoAnimation", 2f);
			logo.AddComponent<LogoScript>();
		}

		[Scene("intro")]
		static void Intro()
		{
			Build.Camera("Camera", null, 0f, 0f, 3.84f, 0f, true);
			Build.Object("AndroidBackButton", null).AddComponent<AndroidBackButton>();

			GameObject intro = Build.Object("Intro", null);
			Build.Sprite("Background", intro, 0f, 0f, 5f, 10.24f, 7.68f);

			// The animals start at y -6, more than 3.84 below the camera at the origin.
			// showPosition is 4 units higher, at y -2.
			GameObject animals = Build.Object("IntroAnimals", intro, 0f, -6f, 0f);
			IntroAnimalAnimator animator = animals.AddComponent<IntroAnimalAnimator>();
			animator.showPosition = Build.Point("AnimalsShowPosition", intro, 0f, -2f, 0f);
			Build.Point("LookAtPoint", animals, 0f, 3f, 0f);
			// x starts at -2 and grows by 4 per animal, so the hippo stands at -2 and the monkey
			// at 2.
			float x = -2f;
			foreach (AnimalType type in new AnimalType[] { AnimalType.Hippo, AnimalType.Monkey })
			{
				AirportAnimalIntro animal = Animals.Animal<AirportAnimalIntro, AnimalArmsIntro>(type, animals, x, 0f, 0f);
				animal.jumpPower = 2f;
				animal.scalePower = 0.5f;
				Build.Point("JumpTarget", animal.gameObject, 0f, 0.5f, 0f);
				// The path must match the hierarchy that Animals.Animal builds, or Find returns
				// null and this line throws.
				Build.Animation(animal.transform.Find("Animal/Arms").gameObject, "HappyArms", 0.5f).playAutomatically = false;
				x += 4f;
			}

			GameObject airplane = Build.Object("IntroAirplane", intro);
			airplane.AddComponent<IntroAirplane>();
			// The sprite starts at x -8, beyond the -5.12 left edge of the 10.24-wide background.
			// FlyTarget lies at x 8, beyond the right edge.
			Build.Sprite("Airplane", airplane, -8f, 3f, 0f, 3f, 1.2f);
			GameObject positions = Build.Object("Positions", airplane);
			Build.Point("FlyTarget", positions, 8f, 2f, 0f);
			Build.Point("LandingTarget", positions, 0f, 0.5f, 0f);
			Build.Sound("FlyBySound", airplane, 2f);
			Build.Sound("LandingSound", airplane, 2f);

			GameObject logo = Build.Object("Logo", intro, 0f, 2.5f, -1f);
			Build.Sprite("LogoSprite", logo, 0f, 0f, 0f, 4f, 1.5f);
			Build.Sound("LogoPopSound", logo, 0.5f);

			// The button starts at y -8 under the view. Its show point at y -0.5 is near the
			// middle, and its hide point is 8 to the right of that.
			GameObject play = Build.Object("PlayButton", intro, 0f, -8f, -2f);
			Build.Box(play, 2f, 1f);
			play.AddComponent<UnityInputDetectorBehaviour>();
			Build.Sprite("DefaultButtonSprite", play, 0f, 0f, 0f, 2f, 1f);
			Build.Sprite("ClickedButtonSprite", play, 0f, 0f, 0f, 2f, 1f).renderer.enabled = false;
			Build.Sound("SlideSound", play, 1f);
			Build.Sound("OnClickSound", play, 0.3f);
			PlayButtonScript button = play.AddComponent<PlayButtonScript>();
			button.startPosition = Build.Point("PlayStartPosition", intro, 0f, -8f, -2f);
			button.showPosition = Build.Point("PlayShowPosition", intro, 0f, -0.5f, -2f);
			button.hidePosition = Build.Point("PlayHidePosition", intro, 8f, -0.5f, -2f);

			intro.AddComponent<IntroScript>().crossPromoId = 1;

			GameObject popUp = Build.Object("PopUpBox", null);
			popUp.AddComponent<PopUpBox>();
			popUp.AddComponent<PopUpBoxDetector>();
			Build.Object("RateMeListener", popUp).AddComponent<RateMeListener>();

			GameObject obb = Build.Object("OBBDownloader", null, 0f, -2.5f, -1f);
			Build.Sprite("OBBBackground", obb, 0f, 0f, 0f, 8f, 1f);
			Build.Text("OBBText", obb, string.Empty);
			Build.Text("OBBTextFont", Build.Object("OBBMultiFontText", obb).AddComponent<tk2dMultiFontTextMesh>().gameObject, string.Empty);
			OBBDownloader downloader = obb.AddComponent<OBBDownloader>();
			downloader.packageName = "com.example.airport";
		}

		/// <summary>
		/// Nothing: the loader passes through it so that the old scene is gone before the next loads.
		/// </summary>
		[Scene("empty")]
		static void Empty()
		{
		}

		/// <summary>
		/// The overlay that covers a scene change: its clip covers the screen (OnAnimatedIn, where it
		/// waits), the plane takes off, the overlay fades, and it ends (OnAnimatedOut).
		/// </summary>
		[Scene("loader")]
		static void Loader()
		{
			GameObject loader = Build.Object("Loader", null);
			// The event times 1, 1.5, 2 and 3 come in order within the 3-second clip, and the last
			// one lands at its very end.
			Build.Animation(loader, "LoaderAnimation", 3f,
				1f, "OnAnimatedIn",
				1.5f, "OnAircraftTakeOff",
				2f, "StartFadeOut",
				3f, "OnAnimatedOut").playAutomatically = false;
			Camera camera = Build.Camera("LoaderCamera", loader, 0f, 0f, 3.84f, 10f, false);
			// As a child of the loader's camera, the plane moves with that camera.
			GameObject airplane = Build.Object("Airplane", camera.gameObject, 0f, 0f, 5f);
			Build.Sprite(airplane, "LoaderAirplane", 3f, 1.2f);
			Build.Sound("TakeOffSound", airplane, 1.5f);
			GameObject shadow = Build.Object("Shadow", airplane, 0f, -1f, 0f);
			Build.Sprite("ShadowSprite", shadow, 0f, 0f, 0f, 3f, 0.3f);

			GameObject fader = Build.Object("Fader", loader);
			Build.Sprite("FadeableObjects", fader, 0f, 0f, 6f, 10.24f, 7.68f);
			// The sky's scale of 5.12 by 3.84 is half the 10.24 by 7.68 of the fader sprite.
			Build.Object("Sky", fader, 0f, 0f, 7f).AddComponent<GradientPlane>().transform.localScale = new Vector3(5.12f, 3.84f, 1f);
			fader.AddComponent<LoaderObjectFader>().fadeoutvalue = 0.05f;

			loader.AddComponent<Loader>();
			loader.AddComponent<AirportLoader>();
		}
	}
}
