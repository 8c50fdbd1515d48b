using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// The flight control minigame, started on its own: the child draws paths from the planes to
	/// the terminals.
	/// </summary>
	public class FlightControlTests
	{
		[Fact]
		public void PlanesLedToTheirTerminalsLandUntilTheCountThenTheHighFiveEndsTheGame()
		{
			Host.Seed(5);
			Play.Start("minigame5flightcontrol");

			for (int landed = 0; landed < 4; landed++)
			{
				LandAPlane();
			}
			Assert.Empty(Object.FindObjectsOfType(typeof(Aircraft)));

			Renderer hand = GameObject.Find("HandHighFiveRight").renderer;
			Play.Until(() => hand.enabled, 10f, "the panda holding up its hand");
			Host.Run(1f);
			Play.Tap(hand);
			Play.Until(() => Host.log.Contains(Minigames.StepsListener.Completed), 10f, "the end of the steps");
			Play.NoExceptions();
		}

		[Fact]
		public void APlaneLedToATerminalOfAnotherKindFliesOverItWithoutLanding()
		{
			Host.Seed(7);
			Play.Start("minigame5flightcontrol");
			Aircraft plane = null;
			Play.Until(() => (plane = PlaneToLead()) != null, 10f, "a plane on the screen");
			Terminal other = TerminalFor(plane.aircraftType == AircraftType.Red ? AircraftType.Blue : AircraftType.Red);

			Lead(plane, other);
			bool overTerminal = false;
			Host.RunUntil(() => (overTerminal |= other.collider.bounds.Contains(plane.transform.position.ModifyZ(other.transform.position.z))) && false, 4f);

			Assert.True(overTerminal, "the plane did not reach the terminal");
			Assert.True(plane != null && plane.collider.enabled, "the plane landed");
			Assert.False(other.transform.Find("PoofSparks").GetComponent<ParticleSystem>().isPlaying);
			Assert.Equal(3, Object.FindObjectsOfType(typeof(Aircraft)).Length);
			Play.NoExceptions();
		}

		[Fact]
		public void ALandedPlaneFadesWithItsTweenFromOpaqueToClear()
		{
			Host.Seed(5);
			Play.Start("minigame5flightcontrol");
			List<float> alphas = new List<float>();

			LandAPlane(alphas);
			Assert.Equal(1f, alphas[0]);
			Assert.InRange(alphas.Min(), 0f, 0.1f);
			Play.NoExceptions();
		}

		/// <summary>
		/// Leads planes to their terminals until one lands and fades out; a plane that turns at a
		/// wall as the finger takes it drops the path, and the next try takes another. The landing
		/// plane's alpha on each frame goes into alphas, when given.
		/// </summary>
		static void LandAPlane(List<float> alphas = null)
		{
			for (int tries = 0; tries < 5; tries++)
			{
				Aircraft plane = null;
				Play.Until(() => (plane = PlaneToLead()) != null, 10f, "a plane on the screen");
				Lead(plane, TerminalFor(plane.aircraftType));
				tk2dSprite body = plane.transform.Find("Sprites/Body").GetComponent<tk2dSprite>();
				alphas?.Clear();
				if (Host.RunUntil(() => { if (body) alphas?.Add(body.color.a); return plane == null; }, 6f))
				{
					return;
				}
			}
			Assert.Fail("no plane landed");
		}

		/// <summary>
		/// The plane furthest inside the screen with no other over its middle, that is not landing.
		/// </summary>
		static Aircraft PlaneToLead()
		{
			Object[] planes = Object.FindObjectsOfType(typeof(Aircraft));
			Aircraft best = null;
			float bestMargin = 0.1f;
			foreach (Aircraft plane in planes)
			{
				Vector3 p = plane.transform.position;
				float margin = Mathf.Min(1.33f - Mathf.Abs(p.x), Mathf.Min(1f - p.y, p.y + 0.55f));
				bool apart = System.Array.TrueForAll(planes, other => other == plane || !((Aircraft)other).collider.bounds.Intersects(new Bounds(p, Vector3.one * 0.05f)));
				if (apart && plane.collider.enabled && margin > bestMargin)
				{
					best = plane;
					bestMargin = margin;
				}
			}
			return best;
		}

		static Terminal TerminalFor(AircraftType type)
		{
			return new List<Terminal>((Terminal[])Object.FindObjectsOfType(typeof(Terminal))).Find(t => t.aircraftType == type);
		}

		/// <summary>
		/// A finger drawn from the plane sideways to above the terminal, then down into it.
		/// </summary>
		static void Lead(Aircraft plane, Terminal terminal)
		{
			Vector3 from = plane.transform.position;
			Vector3 corner = new Vector3(terminal.transform.position.x, from.y, 0f);
			Host.PointerDown(Play.ScreenOf(from));
			Host.Frame();
			MoveFinger(from, corner);
			MoveFinger(corner, terminal.transform.position);
			Host.PointerUp();
			Host.Frame();
		}

		static void MoveFinger(Vector3 from, Vector3 to)
		{
			int steps = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(from, to) / 0.04f));
			for (int i = 1; i <= steps; i++)
			{
				Host.PointerMove(Play.ScreenOf(Vector3.Lerp(from, to, (float)i / steps)));
				Host.Frame();
			}
		}
	}
}
