/*
 * Plays the security check minigame. In step one animals come to the start one at a time:
 * BagAtTheStart returns the waiting animal's bag only when its collider is on and the animal's
 * feet are within 0.01 of the start point, and BagOnTheBelt drags it into the box. Step two counts
 * as reached when the main camera stands where step two's camera does. There the scan reveals the
 * big animal's forbidden items, which go into the trolley. The loops poll rather than count, since
 * the test does not fix how many animals come before the scan.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class SecurityCheckTests
	{
		static bool Shown(Component c)
		{
			// An item counts as shown when the first tk2dSprite under it renders.
			return c.GetComponentInChildren<tk2dSprite>().renderer.enabled;
		}

		static bool AtStepTwo()
		{
			// Camera.main is null while no camera is tagged main, and then step two is not counted
			// as reached.
			return Camera.main != null && Camera.main.transform.position == Play.Find<Minigame7Step2>().GetComponentInChildren<Camera>().transform.position;
		}

		static AirportAnimal BigAnimal()
		{
			return Play.Find<Minigame7Step2>().transform.Find("BigCheckPoint/AnimalStandPoint").GetComponentInChildren<AirportAnimal>();
		}

		/// <summary>
		/// The bag of the animal that stands at the start with it; none while no animal does.
		/// </summary>
		static SecurityItem BagAtTheStart()
		{
			Transform start = Play.Find<Minigame7step1>().transform.Find("Points/AnimalStartPoint");
			AirportAnimal animal = Play.Find<AnimalWalkScript>().GetAnimal();
			SecurityItem bag = animal != null ? animal.GetComponentInChildren<SecurityItem>() : null;
			// Any failed condition gives null, so callers can poll this in Play.Until.
			return bag != null && bag.collider.enabled && (animal.transform.position + animal.GetBottomPoint() - start.position).magnitude < 0.01f ? bag : null;
		}

		static void BagOnTheBelt()
		{
			SecurityItem bag = BagAtTheStart();
			SecurityBox box = Play.Find<SecurityBox>();
			Play.Drag(bag, box.transform.position);
			// Dropping the bag on the box must make the box its parent.
			Assert.Equal(box.transform, bag.transform.parent);
		}

		/// <summary>
		/// Animals come one by one and the child puts each one's bag on the belt, until the animal of
		/// the big animal's kind gets the red light and the camera shows the scan room.
		/// </summary>
		static void BagsOnTheBeltUntilTheScan()
		{
			Play.Start("minigame7securitycheck");
			GameObject redLight = Play.Find<CheckPointLights>().transform.Find("redlight").gameObject;
			bool red = false;
			// Each pass puts one bag on the belt, and the loop ends when the camera reaches step
			// two.
			while (!AtStepTwo())
			{
				Play.Until(() => BagAtTheStart() != null, 10f, "an animal waiting with its bag");
				BagOnTheBelt();
				Play.Until(() =>
				{
					// The red light is sampled on every poll and kept with |=, so a light that is
					// on only between two checks of the loop still counts.
					red |= redLight.renderer.enabled;
					return AtStepTwo() || BagAtTheStart() != null;
				}, 10f, "the next animal or the scan");
			}
			Assert.True(red);
		}

		[Fact]
		public void TheQueuePassesTheCheckAndTheBigAnimalsForbiddenItemsGoIntoTheTrolley()
		{
			BagsOnTheBeltUntilTheScan();
			Minigame7Step2 scan = Play.Find<Minigame7Step2>();
			tk2dSprite body = BigAnimal().transform.Find("Animal/Body/BodySprite").GetComponent<tk2dSprite>();

			Play.Tap(Play.Find<StartScanButton>());
			// The scan darkens the body to the step's targetColor before the items are dragged.
			Play.Until(() => body.color == scan.targetColor, 3f, "the big animal dark under the scanner");
			ForbiddenItem[] items = BigAnimal().GetComponentsInChildren<ForbiddenItem>();
			// Exactly two of the big animal's items must show.
			Assert.Equal(2, items.Count(Shown));
			Trolley trolley = Play.Find<Trolley>();
			foreach (ForbiddenItem item in items)
			{
				Play.Drag(item, trolley.transform.position);
				// An item has landed once its x matches the trolley's.
				Play.Until(() => item.transform.position.x == trolley.transform.position.x, 1f, "the item in the trolley");
			}
			// Once the items are in the trolley, the body returns to white.
			Play.Until(() => body.color == Color.white, 1f, "the big animal lit again");

			// After the scan the other animals still come one by one, and each waiting bag goes on
			// the belt until the steps log their end.
			while (!Host.log.Contains(Minigames.StepsListener.Completed))
			{
				Play.Until(() => Host.log.Contains(Minigames.StepsListener.Completed) || BagAtTheStart() != null, 20f, "the next animal or the end");
				if (BagAtTheStart() != null)
				{
					BagOnTheBelt();
				}
			}
			Assert.Contains("NOW!", Host.log);
			// Every animal of the scene, ScenesSecurityCheck.Animals of them, must end placed.
			Assert.Equal(ScenesSecurityCheck.Animals, Object.FindObjectsOfType(typeof(AirportAnimalEnd)).Cast<AirportAnimalEnd>().Count(a => a.isPlaced));
			Play.NoExceptions();
		}

		[Fact]
		public void AStationWithTwoAnimalsOfAKindStillSendsItsAnimals()
		{
			Play.StartFromStation(MinigameType.MiniGame7SecurityCheck, AnimalType.Cow, AnimalType.Cow);
			// An exception also ends the wait, so NoExceptions reports it instead of a timeout.
			Play.Until(() => BagAtTheStart() != null || Host.exceptions.Count > 0, 10f, "an animal waiting with its bag");
			Play.NoExceptions();
		}

		[Fact]
		public void TheForbiddenItemsCannotBeTakenBeforeTheScan()
		{
			BagsOnTheBeltUntilTheScan();
			Trolley trolley = Play.Find<Trolley>();
			ForbiddenItemPoint[] points = BigAnimal().GetComponentsInChildren<ForbiddenItemPoint>();

			foreach (ForbiddenItemPoint point in points)
			{
				// Before the scan, dragging a point leaves its hidden item where it was and keeps
				// the trolley silent.
				Play.Drag(point, trolley.transform.position);
				ForbiddenItem item = point.GetComponentInChildren<ForbiddenItem>();
				Assert.Equal(point.transform.position, item.transform.position);
				Assert.False(Shown(item));
			}
			Assert.False(trolley.GetComponentInChildren<AudioSource>().isPlaying);

			Play.Tap(Play.Find<StartScanButton>());
			Play.Until(() => Shown(points[0].GetComponentInChildren<ForbiddenItem>()), 3f, "the items shown by the scan");
			Play.Drag(points[0], trolley.transform.position);
			Play.Until(() => trolley.GetComponentInChildren<AudioSource>().isPlaying, 1f, "an item thrown into the trolley");
			Play.NoExceptions();
		}
	}
}
