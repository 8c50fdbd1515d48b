/*
 * Plays the wash-plane minigame through drags and taps, checking the dirt left, the pump's moves,
 * the panda's high five and the robot's sounds. DirtPixels counts the mask pixels with alpha above
 * zero across the CutOutImage children of airplaneDirts1, so a lower count means more dirt has
 * been wiped. PumpTire waits for the pump to reach a tire, then taps it until it moves on. The
 * tests let game time pass with Host.Run before touching, because the robot cannot wash before it
 * arrives.
 */
using System;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class WashPlaneTests
	{
		const string Scene = "minigame6washplane";

		static Transform Find(string name)
		{
			return GameObject.Find(name).transform;
		}

		/// <summary>
		/// The dirt still shown on the plane: opaque pixels of the patches' masks.
		/// </summary>
		static int DirtPixels()
		{
			int count = 0;
			foreach (CutOutImage image in GameObject.Find("airplaneDirts1").GetComponentsInChildren<CutOutImage>())
			{
				Texture2D mask = image.renderer.sharedMaterial.GetTexture("_MaskTex") as Texture2D;
				count += Array.FindAll(mask.GetPixels(), c => c.a > 0f).Length;
			}
			return count;
		}

		/// <summary>
		/// Pumps until the pump hops off to its next place.
		/// </summary>
		static void PumpTire(Transform pump, Vector3 at)
		{
			Play.Until(() => pump.position == at, 5f, "the pump standing at the tire");
			// The loop stops as soon as the pump leaves its spot and tries at most 12 taps, 0.4
			// game seconds apart; a pump that never moves fails the assert below.
			for (int i = 0; i < 12 && pump.position == at; i++)
			{
				Play.Tap(pump);
				Host.Run(0.4f);
			}
			Assert.NotEqual(at, pump.position);
		}

		[Fact]
		public void TheChildScrubsThePlanePumpsBothTiresAndGivesTheHighFive()
		{
			Play.Start(Scene);
			Transform hand = Find("hand");
			// Five game seconds let the robot arrive; the other test shows that a drag after only
			// two seconds moves nothing.
			Host.Run(5f);

			Play.Drag(hand, hand.position + new Vector3(1.15f, 0f, 0f));
			Play.Drag(hand, hand.position + new Vector3(0f, 0.15f, 0f));
			Play.Drag(hand, hand.position - new Vector3(1.15f, 0f, 0f));
			// Three strokes, right, up 0.15 and back left, wipe off all the dirt, so no active
			// object named airplaneDirts1 remains.
			Assert.Null(GameObject.Find("airplaneDirts1"));

			Transform pump = Find("Inflator");
			PumpTire(pump, Find("inflator1stPosition").position);
			PumpTire(pump, Find("inflator2ndPosition").position);
			Play.Until(() => pump.position == Find("inflatorExitPosition").position, 3f, "the pump leaving");

			Renderer handUp = Find("HandHighFiveRight").renderer;
			Play.Until(() => handUp.enabled && !Find("HandsUp").renderer.enabled, 10f, "the panda holding up its hand");
			Play.Tap(handUp);
			// Completion is detected through the StepsListener's Completed text appearing in the
			// host's log.
			Play.Until(() => Host.log.Contains(Minigames.StepsListener.Completed), 3f, "the end of the steps");
			Assert.True(Find("HandsDown").renderer.enabled);
			Play.NoExceptions();
		}

		[Fact]
		public void TheRobotCannotWashBeforeItArrivesAndOneStrokeLeavesThePlaneDirty()
		{
			Play.Start(Scene);
			Transform hand = Find("hand");
			Vector3 start = hand.position;
			Host.Run(2f);
			int dirt = DirtPixels();

			Play.Drag(hand, start + new Vector3(1.15f, 0f, 0f));
			// Before the robot arrives the drag neither moves the hand nor wipes any dirt.
			Assert.Equal(start, hand.position);
			Assert.Equal(dirt, DirtPixels());

			Host.Run(3f);
			Play.Drag(hand, start + new Vector3(1.15f, 0f, 0f));
			// A single stroke after arrival must leave between two fifths and three fifths of the
			// starting dirt; with 1000 pixels the count must lie from 400 to 600.
			Assert.InRange(DirtPixels(), dirt * 2 / 5, dirt * 3 / 5);
			Assert.NotNull(GameObject.Find("airplaneDirts1"));
			Play.NoExceptions();
		}

		[Fact]
		public void TheRobotFallsSilentWhenItsBodyIsLetGo()
		{
			Play.Start(Scene);
			Transform body = Find("robot");
			Host.Run(5f);

			Play.Drag(body, body.position + new Vector3(0.3f, 0f, 0f));
			Host.Run(2f);
			Assert.False(Find("cleaningSound").audio.isPlaying);
			Assert.False(Find("drivingSound").audio.isPlaying);
			Play.NoExceptions();
		}
	}
}
