/*
 * Builds the flight control scene under one step object: an aircraft container, fly targets, edge
 * walls, two spawn areas, four terminals, a drifting cloud and the Minigame5Step1 component, then
 * a separate high-five object. Terminals and plane prefabs come from the same loop over Types, so
 * the plane list handed to Minigame5Step1 follows the terminal order. The helpers only create and
 * configure objects, and each is called from FlightControl.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The flight control minigame: planes fly in from the sides, one kind of plane per terminal at
	/// the bottom, invisible walls at the screen's edges, and the panda's high five at the end.
	/// </summary>
	public static class ScenesFlightControl
	{
		/// <summary>
		/// The order of this array sets both the terminals' x positions and the order of
		/// available_aircrafts; each added type adds one terminal and one plane prefab.
		/// </summary>
		static readonly AircraftType[] Types = { AircraftType.Red, AircraftType.Green, AircraftType.Blue, AircraftType.Yellow };

		[Scene("minigame5flightcontrol")]
		static void FlightControl()
		{
			Minigames.Tester();
			GameObject step = Build.Object("Minigame5Step1", null);
			Minigames.Step(step, 0);
			Build.Object("Aircrafts", step);
			Build.Point("RotationTarget", step, 0f, 0.1f, 0f);

			// The three fly targets are placed relative to this object, which is raised 0.2 inside
			// the flying-in container.
			GameObject targets = Build.Object("FlyTargets", Build.Object("FlyingInContainer", step), 0f, 0.2f, 0f);
			Build.Point("FlyTarget1", targets, -0.7f, 0.3f, 0f);
			Build.Point("FlyTarget2", targets, 0.7f, 0.3f, 0f);
			Build.Point("FlyTarget3", targets, 0f, -0.4f, 0f);

			GameObject walls = Build.Object("InvisibleWalls", step);
			// Each box's center is offset by half its thickness (0.3 of 0.6), so the whole box
			// lies on one side of the wall object's origin: the left box spans x from -0.6 to 0.
			Wall(walls, InvisibleWall.side.LEFT, new Vector3(0.6f, 4f, 1f), new Vector3(-0.3f, 0f, 0f));
			Wall(walls, InvisibleWall.side.RIGHT, new Vector3(0.6f, 4f, 1f), new Vector3(0.3f, 0f, 0f));
			Wall(walls, InvisibleWall.side.TOP, new Vector3(4f, 0.6f, 1f), new Vector3(0f, 0.3f, 0f));
			Wall(walls, InvisibleWall.side.BOTTOM, new Vector3(4f, 0.6f, 1f), new Vector3(0f, -0.3f, 0f));

			GameObject spawns = Build.Object("SpawnAreas", step);
			// One spawn area on each side, at mirrored x positions.
			foreach (float x in new float[] { -1.55f, 1.55f })
			{
				GameObject area = Build.Object("SpawnArea", spawns, x, 0.3f, 0f);
				Build.Trigger(area, 0.1f, 0.6f);
				area.AddComponent<AircraftSpawnArea>();
			}

			GameObject terminals = Build.Object("Terminals", step);
			List<Aircraft> planes = new List<Aircraft>();
			// Terminal x is -0.9 + 0.6 * i, which gives -0.9, -0.3, 0.3 and 0.9 for the four
			// types, centred on 0; odd indices (Green and Yellow) also get a MiddlePoint.
			for (int i = 0; i < Types.Length; i++)
			{
				Terminal(terminals, Types[i], -0.9f + 0.6f * i, i % 2 == 1);
				// The plane at index i in this list has the same type as the terminal built just
				// before it.
				planes.Add(Plane(Types[i]));
			}

			GameObject cloud = Build.Object("Cloud", step, -1.6f, 0.7f, 1.5f);
			Build.Sprite(cloud, "Cloud", 0.5f, 0.25f);
			AircraftCloud drift = cloud.AddComponent<AircraftCloud>();
			// Both cloud points are children of step rather than of the cloud, so they stay put
			// while the cloud moves; the start point repeats the cloud's own position and the end
			// mirrors it at x = 1.6.
			drift.startPoint = Build.Point("CloudStart", step, -1.6f, 0.7f, 1.5f);
			drift.moveToPoint = Build.Point("CloudEnd", step, 1.6f, 0.7f, 1.5f);

			// The game component is added last, after every child it may look up already exists.
			Minigame5Step1 game = step.AddComponent<Minigame5Step1>();
			game.available_aircrafts = planes;
			game.max_airplanes_count = 4;
			game.startspawncount = 3;

			// The high five is built as its own root object, not under step.
			HighFive();
		}

		/// <summary>
		/// A wall whose box lies outside the screen edge that it is moved to, so that planes turn
		/// before the edge, and planes that spawn inside it fly in.
		/// </summary>
		static void Wall(GameObject parent, InvisibleWall.side side, Vector3 size, Vector3 center)
		{
			// The name uses the enum's text, so the left wall is named "WallLEFT".
			GameObject wall = Build.Object("Wall" + side, parent);
			BoxCollider box = wall.AddComponent<BoxCollider>();
			box.size = size;
			box.center = center;
			wall.AddComponent<InvisibleWall>().this_side = side;
		}

		static void Terminal(GameObject parent, AircraftType type, float x, bool middlePoint)
		{
			// The object and its sprite share the name "Terminal" plus the type, for example
			// "TerminalRed".
			GameObject terminal = Build.Object("Terminal" + type, parent, x, -0.78f, 0.3f);
			Build.Sprite(terminal, "Terminal" + type, 0.4f, 0.3f);
			Build.Trigger(terminal, 0.4f, 0.3f);
			GameObject lights = Build.Object("Lights", terminal, 0f, 0.12f, -0.01f);
			Build.AnimatedSprite(Build.Object("Light" + type, lights), 0.05f, 0.05f, "blink", 2, 6f, false);
			Build.Point("StartPoint", terminal, 0f, 0.1f, 0f);
			if (middlePoint)
			{
				Build.Point("MiddlePoint", terminal, 0.05f, 0f, 0f);
			}
			Build.Point("EndPoint", terminal, 0f, -0.08f, 0f);
			Sparks("PoofSparks", terminal);
			Sparks("HighLightSpark", terminal);
			terminal.AddComponent<Terminal>().aircraftType = type;
		}

		static void Sparks(string name, GameObject parent)
		{
			GameObject sparks = Build.Object(name, parent);
			// With playOnAwake off, the sparks stay idle until something plays them.
			sparks.AddComponent<ParticleSystem>().playOnAwake = false;
			Build.Sound(sparks, 1f);
			sparks.AddComponent<AreaSparks>();
		}

		/// <summary>
		/// A plane prefab with its animal pilot: the root takes touches, the child trigger meets the
		/// terminals.
		/// </summary>
		static Aircraft Plane(AircraftType type)
		{
			// The plane is built with no parent and handed back through Host.Prefab, and
			// FlightControl stores the result in the plane list.
			GameObject plane = Build.Object("Aircraft" + type, null);
			Build.Box(plane, 0.24f, 0.24f);
			plane.AddComponent<UnityInputDetectorBehaviour>();
			// Being kinematic, the body is not moved by physics, but it still lets the child
			// trigger report contacts.
			plane.AddComponent<Rigidbody>().isKinematic = true;
			// With playAutomatically off, the happy clip runs only when it is played on purpose.
			Build.Animation(plane, "AircraftHappy", 0.5f, 0.5f, "OnHappyAnimationComplete").playAutomatically = false;

			GameObject sprites = Build.Object("Sprites", plane);
			Build.Sprite("Body", sprites, 0f, 0f, 0f, 0.24f, 0.24f).gameObject.AddComponent<tk2dPropertyAnimator>();
			GameObject propellors = Build.Object("PropellorAnimations", sprites, 0f, 0.12f, -0.01f);
			Build.AnimatedSprite(Build.Object("Propellor", propellors), 0.1f, 0.02f, "spin", 2, 12f, false, "onland", 3, 12f, true);

			GameObject pilot = Build.Object("Pilot", sprites, 0f, 0f, -0.02f);
			GameObject head = Build.Object("Head", pilot);
			GameObject mouth = Build.Object("Mouth", head, 0f, -0.03f, -0.01f);
			Build.Sprite("normalmouth", mouth, 0f, 0f, 0f, 0.04f, 0.02f);
			Build.Sprite("happymouth", mouth, 0f, 0f, 0f, 0.04f, 0.02f);
			GameObject eyes = Build.Object("Eyes", head, 0f, 0.02f, -0.01f);
			Build.Sprite("normaleyes", eyes, 0f, 0f, 0f, 0.05f, 0.02f);
			Build.Sprite("happyeyes", eyes, 0f, 0f, 0f, 0.05f, 0.02f);
			GameObject helmet = Build.Object("Helmet", head, 0f, 0.04f, -0.01f);
			Build.AnimatedSprite(Build.Object("HelmetAnimation", helmet), 0.08f, 0.04f, "shine", 2, 4f, false);
			Build.Sound("HappySound", pilot, 1f);
			pilot.AddComponent<AircraftAnimal>().animalType = AnimalType.Hippo;

			GameObject trigger = Build.Object("Collider", plane);
			// The trigger is 0.16 across, smaller than the 0.24 touch box, and 0.5 deep along z.
			Build.Trigger(trigger, 0.16f, 0.16f).size = new Vector3(0.16f, 0.16f, 0.5f);
			trigger.AddComponent<AircraftCollider>();

			GameObject smoke = Build.Object("SmokeTrail", plane, 0f, -0.12f, 0f);
			smoke.AddComponent<ParticleSystem>();
			smoke.AddComponent<VectrosityGameObjectLineDrawer>();
			Build.Sound("LandingSound", plane, 1f);
			// Only the flying sound loops; the landing and click sounds play once.
			Build.Sound("FlyingSound", plane, 2f).loop = true;
			Build.Sound("OnClickSound", plane, 0.3f);

			Aircraft aircraft = plane.AddComponent<Aircraft>();
			aircraft.aircraftType = type;
			plane.AddComponent<AircraftPathLine>();
			return Host.Prefab(aircraft);
		}

		/// <summary>
		/// The panda that gives the high five. It waits behind the field (the stand-in draws
		/// nothing), so that its hand takes no touch meant for a plane; at the end no plane is left.
		/// </summary>
		static void HighFive()
		{
			GameObject highFive = Build.Object("HighFive", null, 0f, 0f, 2f);
			Build.Animation(highFive, "HighFivePopIn", 1.5f, 0.5f, "OnPandaHighFiveShown", 0.6f, "PlayPandaYahooSound", 1.5f, "OnPandaHighFiveDisappeared").playAutomatically = false;

			GameObject mask = Build.Object("DarkMask", highFive, 0f, 0f, 0.5f);
			// The mask is black at half alpha, so it dims the field behind the panda without
			// hiding it.
			Build.Sprite(mask, "DarkMask", 2.7f, 2f).color = new Color(0f, 0f, 0f, 0.5f);
			Build.Animation(mask, "DarkMaskFadeIn", 0.5f, 0.5f, "OnFadedIn").playAutomatically = false;
			mask.AddComponent<EndDarkMask>();

			Minigames.HighFivePanda(highFive, new Vector3(0f, 0.3f, -0.1f), 0.2f, new Vector3(0.35f, 0.2f, 0.18f), 0.25f);

			Minigames.HighFiveSpaceAndSounds(highFive, 1f);
			highFive.AddComponent<HighFiveScript>();
		}
	}
}
