/*
 * Builds the wash plane minigame in code as three step objects. Each has a GameStepInfo with its
 * id, a camera at its origin, and the behaviour that runs that step. The airplane is built once
 * under step 1 and returned, so the robot's sponge and step 2's pumping behaviour can refer to it
 * and its tires. Step 3 sits under step 2 and holds the inflator and the high five. Draggable
 * gives the robot's body, its hand and the truck the collider, kinematic body and input components
 * that dragging uses.
 */
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The wash plane minigame: the plane drives in, the robot drives up and the child scrubs the
	/// dirt off with the robot's sponge (step 1), pumps the right tire and then the left (step 2),
	/// and the plane takes off before the panda's high five (step 3). The step manager's camera
	/// shows two units of height around the origin, where every step's camera stands.
	/// </summary>
	public static class ScenesWashPlane
	{
		[Scene("minigame6washplane")]
		static void WashPlane()
		{
			Minigames.Tester();

			// Step 1 must be built before step 2, which looks up the tires of the plane made here.
			GameObject step1 = Step("Step1", null, 1);
			Sparks(step1);
			Build.Sound("planeDrivesInSound", step1, 2f);
			GameObject plane = Airplane(step1);
			Robot(step1, plane);
			WaterTruck(step1);
			step1.AddComponent<Minigame6Step1>();

			GameObject step2 = Step("Step2", null, 2);
			// Step 3 is a child of step 2, so it is deactivated and destroyed along with it.
			GameObject step3 = Step("Step3", step2, 3);
			Sparks(step3);
			Build.Point("inflatorMoveToPos", step3, 1.8f, -0.7f, -0.5f);
			Inflator(step3);
			HighFive(step3);
			Minigame6Step2 pumping = step2.AddComponent<Minigame6Step2>();
			// Find uses the names Airplane gave the tire sprites, which are direct children of the
			// plane.
			pumping.tireLeft = plane.transform.Find("tireLeft").gameObject;
			pumping.tireRight = plane.transform.Find("tireRight").gameObject;
			// The inflator stops at x 1.05 and then at 0, and leaves to -1.8. These points lie
			// under step 2, while the inflator is under step 3.
			pumping.inflator1stPosition = Build.Point("inflator1stPosition", step2, 1.05f, -0.7f, -0.5f);
			pumping.inflator2ndPosition = Build.Point("inflator2ndPosition", step2, 0f, -0.7f, -0.5f);
			pumping.inflatorExitPosition = Build.Point("inflatorExitPosition", step2, -1.8f, -0.7f, -0.5f);
			step3.AddComponent<Minigame6Step3>();
		}

		static GameObject Step(string name, GameObject parent, int id)
		{
			GameObject step = Build.Object(name, parent);
			GameStepInfo info = step.AddComponent<GameStepInfo>();
			info.id = id;
			info.camera = Build.Camera(name + "Camera", step, 0f, 0f, 1f, 0f, false);
			return step;
		}

		static void Sparks(GameObject step)
		{
			GameObject sparks = Build.Object("sparks", step, 0f, 0f, -3f);
			Build.Sound("sparksSound", sparks, 1f);
			Build.Object("sparksParticles", sparks).AddComponent<ParticleSystem>().playOnAwake = false;
			sparks.AddComponent<AreaSparks>();
		}

		/// <summary>
		/// The plane that takes off (shadow, spin and take-off sounds, engine flame) around the
		/// plane that is washed, with its tires and the front side's dirt patches.
		/// </summary>
		static GameObject Airplane(GameObject step1)
		{
			GameObject takeOff = Build.Object("Airplane", step1, 0.3f, 0.1f, 0f);
			// Events fire at 1 and at 2.5, the clip's end. The shadow and the washed plane are
			// children, so this clip carries them together.
			Build.Animation(takeOff, "airplanetakeoff", 2.5f, 1f, "OnSpinCompleted", 2.5f, "OnPlaneTakeOffCompleted").playAutomatically = false;
			Build.Sprite("shadow", takeOff, 0f, -0.45f, 0.1f, 1.6f, 0.15f);
			Build.Sound("spinSound", takeOff, 1f);
			Build.Sound("takeoffSound", takeOff, 2f);

			GameObject plane = Build.Object("plane", takeOff);
			Build.Sprite(plane, "plane", 1.6f, 0.6f);
			Build.Animation(plane, "airplanecomein", 2f, 2f, "OnAirplaneCominAnimationFinished").playAutomatically = false;
			Build.Object("EngineFlame", plane, -0.85f, 0f, 0f).AddComponent<ParticleSystem>().playOnAwake = false;
			foreach (string tire in new string[] { "tireLeft", "tireRight" })
			{
				// Tires at x -0.5 and 0.5 sit inside the 1.6-wide plane, whose edges are at -0.8
				// and 0.8. At y -0.35 they straddle its lower edge at -0.3.
				GameObject go = Build.Sprite(tire, plane, tire == "tireLeft" ? -0.5f : 0.5f, -0.35f, -0.05f, 0.15f, 0.15f).gameObject;
				Build.Animation(go, "tireinflate", 1f).playAutomatically = false;
			}

			GameObject dirts = Build.Object("airplaneDirts1", plane, 0f, 0f, -0.05f);
			// One 128 by 128 stamp is shared by both cut-outs. Each dirt patch gets its own 256 by
			// 128 texture, so the two never share pixels.
			Texture2D stamp = new Texture2D(128, 128);
			for (int i = 0; i < 2; i++)
			{
				// Patches at x -0.35 and 0.35 with 0.5-wide cut-outs cover -0.6 to -0.1 and 0.1 to
				// 0.6 of the plane.
				Dirt dirt = Build.Object("dirt" + (i + 1), dirts, i == 0 ? -0.35f : 0.35f, 0f, 0f).AddComponent<Dirt>();
				dirt.texture = new Texture2D(256, 128);
				GameObject cut = Build.Sprite("cutOut", dirt.gameObject, 0f, 0f, 0f, 0.5f, 0.3f).gameObject;
				cut.renderer.sharedMaterial = new Material("CutOut");
				cut.AddComponent<CutOutImage>().stampTex = stamp;
			}
			plane.AddComponent<AirplaneToWash>();
			takeOff.AddComponent<WashPlaneTakeOffAnimator>();
			return plane;
		}

		/// <summary>
		/// The robot: a body dragged sideways and a hand with the sponge dragged over the plane,
		/// with arms, tracks, an eye, spray particles and its sounds.
		/// </summary>
		static void Robot(GameObject step1, GameObject plane)
		{
			GameObject root = Build.Object("WashingRobot", step1, -0.9f, -0.6f, -1f);
			Build.Animation(root, "robotdrivein", 1.5f, 1.5f, "OnAnimatedIn").playAutomatically = false;
			Build.Animation(root, "robotantenna", 0.5f).clip.wrapMode = WrapMode.Loop;
			Build.Sound("cleaningSound", root, 1f);
			Build.Sound("drivingSound", root, 1f);

			GameObject body = Build.Object("robot", root);
			Build.Sprite(body, "robot", 0.4f, 0.4f);
			Build.Animation(body, "robotshake", 0.3f).playAutomatically = false;
			body.GetComponent<Animation>().clip.wrapMode = WrapMode.Loop;
			Draggable(body, 0.4f);
			body.AddComponent<RobotBodyDragListener>();
			GameObject tracks = Build.Object("tracks", body, 0f, -0.2f, -0.05f);
			Build.AnimatedSprite(tracks, 0.4f, 0.1f, "move", 2, 10f, false);
			tracks.AddComponent<RobotTrackAnimator>().robot = body.transform;

			// The hand sits under a hands object inside the body, so moving the body carries the
			// hand, arms and sponge with it.
			GameObject hand = Build.Object("hand", Build.Object("hands", body), 0.6f, 0.525f, -0.2f);
			Build.Sprite(hand, "hand", 0.2f, 0.2f);
			Draggable(hand, 0.2f);
			hand.AddComponent<RobotHandDragListener>();
			GameObject sponge = Build.Object("sponge", hand, 0f, 0.1f, -0.05f);
			Build.Sprite(sponge, "sponge", 0.15f, 0.1f);
			Build.Box(sponge, 0.15f, 0.1f);
			// The sponge gets a non-kinematic rigidbody without gravity. Unity sends a collision
			// or trigger message only when one of the two colliders has a rigidbody.
			sponge.AddComponent<Rigidbody>().useGravity = false;
			sponge.AddComponent<WashingSponge>().airplane = plane;
			GameObject spray = Build.Object("washParticles", hand);
			spray.AddComponent<WashingParticles>();
			Build.Object("water", spray).AddComponent<ParticleSystem>();
			Build.Object("foam", spray).AddComponent<ParticleSystem>();
			for (int i = 1; i <= 2; i++)
			{
				// The arms lie on the line from the hands object's origin to the hand at 0.6,
				// 0.525. arm1 at 0.2, 0.175 is a third of the way, and arm2 at 0.4, 0.35 is two
				// thirds.
				GameObject arm = Build.Sprite("arm" + i, hand.transform.parent.gameObject, 0.2f * i, 0.175f * i, -0.1f, 0.1f, 0.1f).gameObject;
				arm.AddComponent<Rigidbody>().useGravity = false;
				arm.AddComponent<RobotArmPart>();
			}
			GameObject eye = Build.Sprite("eye", body, 0.05f, 0.1f, -0.05f, 0.08f, 0.08f).gameObject;
			eye.AddComponent<RobotEye>().objectToFollow = hand.transform;

			// The 1.5 by 0.6 trigger centred at 1.15, 0.6 spans x 0.4 to 1.9 and y 0.3 to 0.9.
			// That range holds the hand's local start of 0.6, 0.525.
			GameObject handBounds = Build.Object("handBounds", body, 1.15f, 0.6f, 2f);
			Build.Trigger(handBounds, 1.5f, 0.6f);
			RobotKeepInBounds keep = root.AddComponent<RobotKeepInBounds>();
			keep.robot = body.transform;
			// min at x -1.1 and max at -0.3 share the root's y and z. They give an 0.8-wide range
			// that holds the root's start at -0.9.
			keep.min = Build.Point("robotMin", step1, -1.1f, -0.6f, -1f);
			keep.max = Build.Point("robotMax", step1, -0.3f, -0.6f, -1f);

			WashingRobot robot = root.AddComponent<WashingRobot>();
			robot.handBounds = handBounds.transform;
			robot.bubbleCastPoint = Build.Point("bubbleCastPoint", sponge, 0f, 0f, 0f);
		}

		static void Draggable(GameObject go, float size)
		{
			// A kinematic body without gravity can be moved by script while physics leaves it in
			// place.
			Build.Box(go, size, size);
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.isKinematic = true;
			go.AddComponent<UnityInputDetectorBehaviour>();
			go.AddComponent<PhysicDrag>();
		}

		/// <summary>
		/// The water truck stands parked: its collider stays off until DriveIn.
		/// </summary>
		static void WaterTruck(GameObject step1)
		{
			GameObject truck = Build.Object("WaterTruck", step1, -2.2f, -0.6f, -0.5f);
			Build.Sprite(truck, "WaterTruck", 0.6f, 0.4f);
			Build.Animation(truck, "truckdrivein", 1.5f).playAutomatically = false;
			Draggable(truck, 0.4f);
			Build.Object("waterParticle", Build.Object("hose", truck).AddComponent<WashingHose>().gameObject).AddComponent<ParticleSystem>();
			GameObject water = Build.Object("water", truck, 0.6f, 0.4f, 0f);
			Build.Box(water, 0.3f, 0.3f);
			Build.Object("splash", water).AddComponent<ParticleSystem>();
			water.AddComponent<BubbleWashBehaviour>();
			truck.AddComponent<WaterTruck>();
		}

		static void Inflator(GameObject step3)
		{
			GameObject root = Build.Object("Inflator", step3, 1.6f, -0.7f, -0.5f);
			// The jump loops once played and waits to be started. The pump clip fires its event at
			// its 0.4-second end.
			Animation animation = Build.Animation(root, "inflatorjump", 0.3f);
			animation.playAutomatically = false;
			animation.clip.wrapMode = WrapMode.Loop;
			Build.Animation(root, "inflatorpumpair", 0.4f, 0.4f, "OnPumpAirAnimationComplete");
			Build.Box(root, 0.3f, 0.3f);
			root.AddComponent<UnityInputDetectorBehaviour>();
			GameObject inflator = Build.Object("inflator", root);
			Build.Sprite(inflator, "inflator", 0.3f, 0.3f);
			Build.Sprite("hose", inflator, -0.1f, 0.1f, 0f, 0.1f, 0.2f);
			Build.Point("pumpingZpos", inflator, 0f, 0f, 0.2f);
			Build.Sound("jumpSound", root, 0.2f);
			Build.Sound("pumpingSound", root, 0.4f);
			Build.Sound("stickSound", root, 0.2f);
			root.AddComponent<Inflator>();
		}

		/// <summary>
		/// The panda's high five: a dark mask fades in, the panda pops up and holds up its hand,
		/// the child touches the hand, the panda leans back and pops out.
		/// </summary>
		static void HighFive(GameObject parent)
		{
			GameObject root = Build.Object("HighFive", parent, 0f, 0f, -5f);
			// The events at 0.4, 0.7 and 1 come in order within the 1-second clip, and the last
			// one lands at its end.
			Build.Animation(root, "pandahighfive", 1f, 0.4f, "OnPandaHighFiveShown", 0.7f, "PlayPandaYahooSound", 1f, "OnPandaHighFiveDisappeared").playAutomatically = false;
			GameObject mask = Build.Object("EndDarkMask", root, 0f, 0f, 1f);
			// The mask's height of 2 matches the two units a step camera shows.
			Build.Sprite(mask, "EndDarkMask", 2.7f, 2f);
			Build.Animation(mask, "enddarkmaskfade", 0.5f, 0.5f, "OnFadedIn").playAutomatically = false;
			mask.AddComponent<EndDarkMask>();
			Minigames.HighFiveSpaceAndSounds(root, 0.5f);

			Minigames.HighFivePanda(root, new Vector3(0.4f, 0.3f, 0f), 0.15f, new Vector3(0.4f, 0.3f, -0.1f), 0.3f);
			root.AddComponent<HighFiveScript>();
		}
	}
}
