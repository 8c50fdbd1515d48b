using UnityEngine;

namespace Player
{
	/// <summary>
	/// The luggage car minigame (MiniGame4LuggageCar): the dropper fills the trailer, the panda's
	/// car comes to hook it and pulls it to the plane, the luggage track carries the bags into the
	/// hold, the plane takes off and the panda asks for a high five. The step camera sees 2.67 by
	/// 2 units, as GameStepManager's camera does.
	/// </summary>
	public static class ScenesLuggageCar
	{
		const int IgnoreRaycast = 2;

		[Scene("minigame4luggagecar")]
		static void LuggageCar()
		{
			Minigames.Tester();
			GameObject step = Build.Object("Game4Step1", null);
			Minigames.Step(step, 0);

			GameObject waypoints = Build.Object("Waypoints", step);
			Build.Point("LuggageCarStart", waypoints, 1f, -0.45f, 0f);
			Build.Point("LuggageCarUnload", waypoints, 5.6f, -0.45f, 0f);
			Build.Point("LuggageCarFinish", waypoints, 10f, -0.45f, 0f);
			Build.Point("LuggageTrackStart", waypoints, 4.6f, -0.75f, -0.5f);
			Build.Point("LuggageTrackFinish", waypoints, 5.6f, -0.3f, -0.5f);

			GameObject ground = Build.Object("Ground", step, 4f, -0.95f, 0f);
			ground.layer = IgnoreRaycast;
			Build.Box(ground, 30f, 0.1f).size = new Vector3(30f, 0.1f, 10f);
			GameObject borders = Build.Object("CarDriveBorders", step);
			Build.Box(Build.Object("BorderLeft", borders, -1.5f, -0.45f, 0f), 0.1f, 1f);
			Build.Box(Build.Object("BorderRight", borders, 9f, -0.45f, 0f), 0.1f, 1f);
			borders.AddComponent<CarDriveBorders>();

			Car(step);
			Trailer(step);
			Dropper(step);
			Area(step, "LuggageReloadArea", 5f, -0.45f, 0f, 0.3f, 1f).AddComponent<LuggageReloadArea>();
			Area(step, "LuggageTrackArea", 5.9f, -0.25f, -0.5f, 0.3f, 0.3f).AddComponent<LuggageTrackArea>();
			Area(step, "LuggageAirplaneArea", 9.5f, 1.3f, 1f, 0.4f, 2f).AddComponent<LuggageAirplaneArea>();
			Track(step);
			Airplane(step);
			step.AddComponent<Game4Step1>();

			FlyingPlane();
			HighFive();
		}

		static GameObject Area(GameObject step, string name, float x, float y, float z, float width, float height)
		{
			GameObject area = Build.Object(name, step, x, y, z);
			Build.Trigger(area, width, height).size = new Vector3(width, height, 4f);
			return area;
		}

		/// <summary>
		/// A vehicle that the child drags along the road.
		/// </summary>
		static void Vehicle(GameObject go)
		{
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.drag = 5f;
			body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
			go.AddComponent<UnityInputDetectorBehaviour>();
			CustomPhysicDrag drag = go.AddComponent<CustomPhysicDrag>();
			drag.velocityDrag = true;
			go.AddComponent<OutOfScreenPrevention>();
		}

		static void Hook(GameObject vehicle, float x)
		{
			GameObject hook = Build.Object("CarHook", vehicle, x, -0.1f, 0f);
			Build.Trigger(hook, 0.1f, 0.1f);
			Build.Point("HookPoint", hook, 0f, 0f, 0f);
			hook.AddComponent<CarHook>();
		}

		static void Car(GameObject step)
		{
			GameObject car = Build.Object("LuggageCar", step, 3f, -0.45f, 0f);
			Build.Box(car, 0.6f, 0.35f);
			Vehicle(car);
			GameObject body = Build.Object("Body", car);
			Build.Sprite(body, "LuggageCarBody", 0.6f, 0.35f);
			Build.Sprite("RearLightSprite", body, 0.28f, 0f, -0.01f, 0.05f, 0.05f);
			Hook(car, -0.38f);
			foreach (string sound in new string[] { "drivingSound", "standbySound" })
			{
				AudioSource source = Build.Sound(sound, car, 1f);
				source.loop = true;
				source.gameObject.AddComponent<AudioVolumeControl>();
			}
			ScenesCarSeats.PandaDriver(car, 0.05f, 0.15f, -0.3f);
			car.AddComponent<LuggageCar>();
		}

		/// <summary>
		/// The trailer under the dropper. Its own box stands in front of the bags, so that touches
		/// drag it until the load is unlocked; the bags land on its floor, between its borders.
		/// </summary>
		static void Trailer(GameObject step)
		{
			GameObject trailer = Build.Object("TrailerCar", step, -0.3f, -0.5f, 0f);
			BoxCollider box = Build.Box(trailer, 0.8f, 0.5f);
			box.center = new Vector3(0f, 0.1f, -1.25f);
			box.size = new Vector3(0.8f, 0.5f, 0.5f);
			Vehicle(trailer);
			GameObject body = Build.Object("Body", trailer);
			Build.Sprite(body, "TrailerBody", 0.8f, 0.3f);
			GameObject holder = Build.Object("BagsHolder", body, 0f, 0f, -0.8f);
			Build.Object("BagsContainer", holder);
			Build.Box(Build.Object("Floor", holder, 0f, -0.1f, 0f), 0.8f, 0.06f).size = new Vector3(0.8f, 0.06f, 0.2f);
			GameObject close = Build.Object("CloseBorders", holder);
			Build.Box(Build.Object("BorderBack", close, -0.38f, 0.05f, 0f), 0.04f, 0.3f).size = new Vector3(0.04f, 0.3f, 0.2f);
			Build.Box(Build.Object("BorderFront", close, 0.38f, 0.05f, 0f), 0.04f, 0.3f).size = new Vector3(0.04f, 0.3f, 0.2f);
			Build.Point("BagDragPositionZ", trailer, 0f, 0f, -1.8f);
			Hook(trailer, 0.45f);
			trailer.AddComponent<TrailerCar>();
		}

		static void Dropper(GameObject step)
		{
			GameObject dropper = Build.Object("LuggageDropper", step, -0.3f, 0.6f, -0.8f);
			for (int i = 0; i < 3; i++)
			{
				GameObject bag = Build.Object("Bag" + i, dropper, -0.2f + 0.2f * i, 0f, 0f);
				Build.Box(bag, 0.18f, 0.14f).size = new Vector3(0.18f, 0.14f, 0.2f);
				Build.Sprite(bag, "Bag", 0.18f, 0.14f);
				bag.AddComponent<Rigidbody>();
				bag.AddComponent<UnityInputDetectorBehaviour>();
				bag.AddComponent<CustomPhysicDrag>();
				bag.AddComponent<OutOfScreenPrevention>();
				foreach (string sound in new string[] { "cabinetdropSound", "beltdropSound", "pickupSound", "luggagecarDropSound", "floorDropSound" })
				{
					Build.Sound(sound, bag, 0.3f);
				}
				bag.AddComponent<LuggageDelivery>();
			}
			dropper.AddComponent<LuggageDropper>();
		}

		/// <summary>
		/// The luggage track, below the road until it is called. Its own box is a trigger, so only
		/// its entrance meets the bags.
		/// </summary>
		static void Track(GameObject step)
		{
			GameObject track = Build.Object("LuggageTrack", step, 4.3f, -2.2f, -0.5f);
			Build.Trigger(track, 0.8f, 0.3f);
			Rigidbody body = track.AddComponent<Rigidbody>();
			body.useGravity = false;
			track.AddComponent<UnityInputDetectorBehaviour>();
			track.AddComponent<CustomPhysicDrag>();
			track.AddComponent<OutOfScreenPrevention>();
			Build.Sound("dragSound", track, 1f);
			Build.Object("Bags", track);
			GameObject entrance = Build.Object("TrackEntrance", track, -0.3f, 0.05f, 0f);
			Build.Box(entrance, 0.15f, 0.2f).size = new Vector3(0.15f, 0.2f, 4f);
			entrance.AddComponent<ColliderEventListener>();
			GameObject points = Build.Object("TrackPoints", track);
			Build.Point("StartPoint", points, -0.3f, 0.1f, -0.2f);
			Build.Point("EndPoint", points, 0.35f, 0.45f, -0.2f);
			GameObject belt = Build.Object("Belt", track, 0f, 0.1f, -0.05f);
			Build.Sprite(belt, "Belt", 0.8f, 0.1f);
			Build.Sound("beltmoveSound", belt, 1f);
			belt.AddComponent<LuggageTrackBelt>();
			track.AddComponent<LuggageTrack>();
		}

		/// <summary>
		/// The plane on the rig whose take-off clip flies it up and away, through its area.
		/// </summary>
		static void Airplane(GameObject step)
		{
			GameObject rig = Build.Object("LuggageAirplaneRig", step);
			Build.Sound("takeoffSound", rig, 3f);
			GameObject plane = Build.Object("LuggageAirplane", rig, 6.6f, 0.35f, 1f);
			Build.Box(plane, 1.6f, 0.5f);
			Build.Sprite(plane, "LuggageAirplane", 1.6f, 0.5f);
			Rigidbody body = plane.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			Build.Animation(plane, "CargoDoor", 1f, 0.5f, "OnCargoDoorOpened", 1f, "OnCargoDoorClosed").playAutomatically = false;
			Build.Sound("dooropenSound", plane, 0.5f);
			GameObject cargo = Build.Object("Cargo", plane, -0.5f, -0.1f, -0.1f);
			Build.Point("CargoEntrancePoint", cargo, 0f, 0f, 0f);
			Build.Point("CargoStoragePoint", cargo, 0.3f, 0f, 0f);
			Build.Object("EngineFlame", plane, 0.8f, 0f, 0f).AddComponent<ParticleSystem>().playOnAwake = false;
			plane.AddComponent<LuggageAirplane>();

			Animation takeOff = Build.Animation(rig, "TakeOff", 4f);
			takeOff.playAutomatically = false;
			Curve(takeOff.clip, "LuggageAirplane", "localPosition.x", 0f, 6.6f, 4f, 11f);
			Curve(takeOff.clip, "LuggageAirplane", "localPosition.y", 0f, 0.35f, 4f, 2f);
			rig.AddComponent<LuggageAirplaneAnimator>();
		}

		/// <summary>
		/// A curve through (time, value) keys for the transform at the path.
		/// </summary>
		static void Curve(AnimationClip clip, string path, string property, params float[] keys)
		{
			Keyframe[] frames = new Keyframe[keys.Length / 2];
			for (int i = 0; i < frames.Length; i++)
			{
				frames[i] = new Keyframe(keys[2 * i], keys[2 * i + 1]);
			}
			clip.SetCurve(path, typeof(Transform), property, new AnimationCurve(frames));
		}

		/// <summary>
		/// A plane that flies to and fro in the sky behind the game.
		/// </summary>
		static void FlyingPlane()
		{
			Build.Point("PlaneSource", null, -3f, 0.85f, 6f);
			Build.Point("PlaneDestination", null, 12f, 0.85f, 6f);
			GameObject plane = Build.Object("FlyingPlane", null, 0f, 0.85f, 6f);
			Build.Sprite(plane, "FlyingPlane", 0.6f, 0.2f);
			Build.Animation(plane, "Turn", 1f).playAutomatically = false;
			plane.AddComponent<LuggageAirplaneFlying>();
		}

		/// <summary>
		/// The high five, seen by its own camera over the game wherever the game's camera went: the
		/// mask fades in, the panda pops up from below the view, holds up its hand for a touch, and
		/// pops down again.
		/// </summary>
		static void HighFive()
		{
			GameObject highFive = Build.Object("HighFive", null, 0f, 20f, 0f);
			Build.Camera("HighFiveCamera", highFive, 0f, 0f, 1f, 5f, false);
			Minigames.HighFiveSpaceAndSounds(highFive, 1f);
			GameObject mask = Build.Object("DarkMask", highFive, 0f, 0f, 2f);
			Build.Sprite(mask, "DarkMaskSprite", 2.7f, 2f);
			Build.Animation(mask, "DarkMaskFadeIn", 0.5f, 0.5f, "OnFadedIn").playAutomatically = false;
			mask.AddComponent<EndDarkMask>();

			Minigames.HighFivePanda(highFive, new Vector3(0f, -2f, 0f), 0.3f, new Vector3(0.35f, 0.3f, -0.5f), 0.3f);

			Animation show = Build.Animation(highFive, "HighFive", 1.6f, 0.5f, "OnPandaHighFiveShown", 0.9f, "PlayPandaYahooSound", 1.6f, "OnPandaHighFiveDisappeared");
			show.playAutomatically = false;
			Curve(show.clip, "PandaHighFive", "localPosition.y", 0f, -2f, 0.5f, 0f, 1.1f, 0f, 1.6f, -2f);
			highFive.AddComponent<HighFiveScript>();
		}
	}
}
