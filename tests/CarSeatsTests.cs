/*
 * Tests the car seats minigame scene end to end. StartAndSeatEveryAnimal starts the scene, waits
 * for the animals and the car's collider, and drags every animal not yet on a Seat onto the
 * SeatCollider. Each round AnimalShowingItsGate picks the animal whose bubble is fully open,
 * GateNamed finds the gate labelled with the bubble's text, DriveTo drags the car close to it, and
 * the animal is dropped on a gate. The last test starts from a hub station holding two hippos.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// The car seats minigame: the child drags the animals into the car, drives it to the gates and
	/// drags each animal to the gate its bubble names.
	/// </summary>
	public class CarSeatsTests
	{
		[Fact]
		public void EveryAnimalRidesToItsGateAndLeavesThenTheStepsEnd()
		{
			Car car = StartAndSeatEveryAnimal();
			// left counts departures; the loop runs until no AnimalGame1 remains, and more than
			// four rounds would mean an animal stayed, since a game has three or four.
			for (int left = 0; Play.Find<AnimalGame1>() != null; left++)
			{
				Assert.True(left < 4, "an animal did not leave");
				AnimalGame1 animal = AnimalShowingItsGate();
				GateBehavior gate = GateNamed(Bubble(animal).text);
				// Stops the car half a unit short of the gate's x.
				DriveTo(car, gate.transform.position.x - 0.5f);
				Play.Drag(animal.GetAirportAnimal(), gate.transform.position);
				// Unity's == is true once the animal is destroyed, which is how leaving is seen.
				Play.Until(() => animal == null, 3f, "the animal leaving through gate " + gate.GetGateValue());
			}
			Play.Until(() => Host.log.Contains("Steps completed"), 10f, "the steps ending");
			Assert.Contains("step completed", Host.log);
			Play.NoExceptions();
		}

		[Fact]
		public void AnAnimalDroppedOnAnotherGateDoesNotLeave()
		{
			Car car = StartAndSeatEveryAnimal();
			AnimalGame1 animal = AnimalShowingItsGate();
			string own = Bubble(animal).text;
			// Any gate whose value differs from the animal's own bubble text.
			GateBehavior other = new List<GateBehavior>(Object.FindObjectsOfType(typeof(GateBehavior)) as GateBehavior[]).Find(g => g.GetGateValue() != own);
			DriveTo(car, other.transform.position.x - 0.5f);
			// The door's position before the drop, to show it did not move.
			Vector3 door = other.transform.Find("leftDoorSprite").localPosition;

			Play.Drag(animal.GetAirportAnimal(), other.transform.position);
			Host.Run(2f);

			Assert.True(animal != null, "the animal left through another gate");
			Assert.Equal(door, other.transform.Find("leftDoorSprite").localPosition);
			Assert.DoesNotContain("left door opened", Host.log);
			// The animal is off its seat yet still in the game.
			Assert.Null(animal.transform.parent.GetComponent<Seat>());
			Play.NoExceptions();
		}

		[Fact]
		public void AStationWithTwoAnimalsOfAKindBringsOneOfThem()
		{
			Play.StartFromStation(MinigameType.MiniGame1CarSeats, AnimalType.Hippo, AnimalType.Hippo);
			// Also stops on an exception, so NoExceptions reports it instead of a timeout.
			Play.Until(() => Play.Find<AnimalGame1>() != null || Host.exceptions.Count > 0, 10f, "the animals");
			Play.NoExceptions();
			AnimalGame1[] animals = Object.FindObjectsOfType(typeof(AnimalGame1)) as AnimalGame1[];
			Assert.InRange(animals.Length, 3, 4);
			// Two hippos were assigned, but exactly one hippo is expected among the animals.
			Assert.Single(animals, a => a.GetAirportAnimal().animalType == AnimalType.Hippo);
		}

		static Car StartAndSeatEveryAnimal()
		{
			Play.Start("minigame1carseats");
			Car car = Play.Find<Car>();
			Play.Until(() => Play.Find<AnimalGame1>() != null && car.collider.enabled, 10f, "the car reaching its start");
			AnimalGame1[] animals = Object.FindObjectsOfType(typeof(AnimalGame1)) as AnimalGame1[];
			Assert.InRange(animals.Length, 3, 4);
			for (int tries = 0; ; tries++)
			{
				// An animal counts as standing when it has no parent or its parent has no Seat.
				AnimalGame1 standing = System.Array.Find(animals, a => a.transform.parent == null || a.transform.parent.GetComponent<Seat>() == null);
				if (standing == null)
				{
					return car;
				}
				// Up to two drags per animal: with four animals, eight tries.
				Assert.True(tries < 2 * animals.Length, "an animal did not get a seat");
				Play.Drag(standing.GetAirportAnimal(), Play.Find<SeatCollider>().collider.bounds.center);
				Host.Run(0.5f);
			}
		}

		static tk2dTextMesh Bubble(AnimalGame1 animal)
		{
			return animal.GetComponentInChildren<Bubble>().GetComponentInChildren<tk2dTextMesh>();
		}

		static AnimalGame1 AnimalShowingItsGate()
		{
			AnimalGame1[] animals = Object.FindObjectsOfType(typeof(AnimalGame1)) as AnimalGame1[];
			// A bubble scaled above 0.99 is fully open; Array.Find gives null when none is.
			return System.Array.Find(animals, a => a.GetComponentInChildren<Bubble>().transform.localScale.x > 0.99f);
		}

		static GateBehavior GateNamed(string value)
		{
			GateBehavior[] gates = Object.FindObjectsOfType(typeof(GateBehavior)) as GateBehavior[];
			// The gate's label must match the bubble text exactly.
			return System.Array.Find(gates, g => g.GetComponentInChildren<tk2dTextMesh>().text == value);
		}

		/// <summary>
		/// Drags the car by its bonnet, where no animal sits, until it stands near x.
		/// </summary>
		static void DriveTo(Car car, float x)
		{
			// Stops within 0.3 units of x, and fails after 20 drags.
			for (int tries = 0; Mathf.Abs(car.transform.position.x - x) > 0.3f; tries++)
			{
				Assert.True(tries < 20, "the car did not get to " + x);
				// The grab point lies 0.4 right of and 0.15 below the car's position.
				Vector3 bonnet = car.transform.position + new Vector3(0.4f, -0.15f, 0f);
				// Moves 60% of the remaining distance, capped at 0.8: from 3 units away the step
				// is 0.8, from 0.5 away it is 0.3.
				float step = Mathf.Clamp((x - car.transform.position.x) * 0.6f, -0.8f, 0.8f);
				Host.Drag(Play.ScreenOf(bonnet), Play.ScreenOf(bonnet + new Vector3(step, 0f, 0f)), 0.5f);
				Host.Run(1f);
			}
		}
	}
}
