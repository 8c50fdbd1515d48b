/*
 * Plays the maze minigame by working out routes from the scene's cells, walls and obstacles and
 * drawing them with a pointer. CellOf turns a position into a cell index numbered row by row from
 * the top left. Closed decides whether a step from one cell centre to the next is blocked. Route
 * runs a breadth-first search over the open cells using Closed, and Lead drags a finger along the
 * returned centres a little each frame. The first test leads every animal of four growing rounds
 * to its item. The second draws a path into a wall and checks that the animal stops short of it.
 */
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// The maze minigame, started on its own: the child draws each animal's way through the open
	/// cells to its item.
	/// </summary>
	public class MazeTests
	{
		[Fact]
		public void EachRoundHasOneMoreAnimalToLeadToItsItemThenTheEndAnimalsShow()
		{
			Host.Seed(3);
			Play.Start("minigame9maze");
			Host.Run(1.5f);
			Transform lights = GameObject.Find("EndAnimals").transform.Find("Objects/Lights");

			for (int round = 1; round <= 4; round++)
			{
				List<MazeAnimal> animals = null;
				// The list is read once per poll and kept, so the loop below serves exactly the
				// animals counted for this round.
				Play.Until(() => (animals = Animals()).Count == round, 10f, "round " + round);
				foreach (MazeAnimal animal in animals)
				{
					Item item = animal.Item;
					// An animal's position is at its feet, so a point 0.15 above them is used to
					// find the cell it stands in.
					Lead(animal, Route(CellOf(Feet(animal) + Vector3.up * 0.15f), CellOf(item.transform.position)));
					// An item's collider is turned off once it is taken, which Animals also uses
					// to drop served animals.
					Play.Until(() => !item.collider.enabled, 20f, "the animal taking its item");
				}
			}

			Play.Until(() => Host.log.Contains(Minigames.StepsListener.Completed), 15f, "the end of the steps");
			Assert.Equal(Vector3.one, lights.localScale);
			Play.NoExceptions();
		}

		[Fact]
		public void APathDrawnIntoAWallStopsThereAndTheAnimalStaysOnItsSide()
		{
			Host.Seed(4);
			Play.Start("minigame9maze");
			Host.Run(1.5f);
			MazeAnimal animal = null;
			// Find with an always-true test takes the first waiting animal, or null while the
			// round has not started.
			Play.Until(() => (animal = Animals().Find(a => true)) != null, 10f, "the first round");
			Vector3 start = Feet(animal);
			int cell = CellOf(start + Vector3.up * 0.15f);
			Vector3 centre = Centre(cell);
			// The first of left, right and up that Closed reports blocked is used; if none is
			// blocked, Find gives a zero vector.
			Vector3 side = new List<Vector3> { -Vector3.right, Vector3.right, Vector3.up }.Find(d => Closed(centre, d));

			Lead(animal, new List<Vector3> { centre, centre + side * ScenesMaze.Cell * 2f });
			Host.Run(3f);

			Vector3 feet = Feet(animal);
			// The feet must stay less than half a cell past the centre towards the wall, and the
			// next assert requires them to have moved more than 0.05 that way.
			Assert.True(Vector3.Dot(feet - centre, side) < ScenesMaze.Cell * 0.5f, "the animal walked through the wall");
			Assert.True(Vector3.Dot(feet - start, side) > 0.05f, "the animal did not walk up to the wall");
			Assert.True(animal.Item.collider.enabled);
			Play.NoExceptions();
		}

		/// <summary>
		/// The animals of this round, in the maze and still wanting their items.
		/// </summary>
		static List<MazeAnimal> Animals()
		{
			List<MazeAnimal> animals = new List<MazeAnimal>();
			foreach (MazeAnimalContainer container in Object.FindObjectsOfType(typeof(MazeAnimalContainer)))
			{
				MazeAnimal animal = container.AnimalInstance;
				if (animal != null && animal.Item != null && animal.Item.collider.enabled)
				{
					animals.Add(animal);
				}
			}
			return animals;
		}

		static Vector3 Feet(MazeAnimal animal)
		{
			return animal.transform.position;
		}

		static Transform MazeRoot()
		{
			return GameObject.Find("Maze").transform;
		}

		static Vector3 Centre(int cell)
		{
			return MazeRoot().Find("cells/" + cell).position;
		}

		static int CellOf(Vector3 point)
		{
			Vector3 local = point - MazeRoot().position;
			// Columns count from the left with the middle column at local x 0; if xMazeSize were
			// 5, local x 0 would give column 2.
			int column = Mathf.RoundToInt(local.x / ScenesMaze.Cell + (Maze.xMazeSize - 1) * 0.5f);
			// Rows count downwards from the top, so the y offset is subtracted.
			int row = Mathf.RoundToInt((Maze.yMazeSize - 1) * 0.5f - local.y / ScenesMaze.Cell);
			return row * Maze.xMazeSize + column;
		}

		/// <summary>
		/// Whether the way from a cell's centre one cell in a direction is shut by a wall shown there,
		/// the border, or an obstacle in the next cell.
		/// </summary>
		static bool Closed(Vector3 centre, Vector3 direction)
		{
			Vector3 next = centre + direction * ScenesMaze.Cell;
			Vector3 local = next - MazeRoot().position;
			// A next centre outside half the maze's width or height is beyond the border; this
			// test runs first, so Route never enqueues a cell index that wraps across a row.
			if (Mathf.Abs(local.x) > ScenesMaze.Cell * Maze.xMazeSize * 0.5f || Mathf.Abs(local.y) > ScenesMaze.Cell * Maze.yMazeSize * 0.5f)
			{
				return true;
			}
			Vector3 middle = (centre + next) * 0.5f;
			foreach (Transform wall in MazeRoot().Find("walls"))
			{
				// A wall counts only while its renderer is enabled and it sits within 0.01 of the
				// midpoint between the two centres.
				if (wall.renderer.enabled && Vector3.Distance(wall.position, middle) < 0.01f)
				{
					return true;
				}
			}
			foreach (Transform obstacle in MazeRoot().Find("obstacles"))
			{
				if (Vector3.Distance(obstacle.position, next) < 0.01f)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The cell centres on the shortest way through the open cells, found breadth first.
		/// </summary>
		static List<Vector3> Route(int from, int to)
		{
			// The start maps to itself, so it counts as visited and marks where the walk back from
			// the target stops.
			Dictionary<int, int> previous = new Dictionary<int, int> { { from, from } };
			Queue<int> queue = new Queue<int>();
			queue.Enqueue(from);
			// Each step is paired with the direction at the same index: -1 is left, +1 is right,
			// and minus or plus a row width is up or down, since rows count downwards.
			int[] steps = { -1, 1, -Maze.xMazeSize, Maze.xMazeSize };
			Vector3[] directions = { -Vector3.right, Vector3.right, Vector3.up, -Vector3.up };
			while (queue.Count > 0 && !previous.ContainsKey(to))
			{
				int cell = queue.Dequeue();
				for (int i = 0; i < 4; i++)
				{
					int next = cell + steps[i];
					if (!previous.ContainsKey(next) && !Closed(Centre(cell), directions[i]))
					{
						previous[next] = cell;
						queue.Enqueue(next);
					}
				}
			}
			// An unreachable target fails the test here instead of tracing back through a missing
			// entry.
			Assert.True(previous.ContainsKey(to), "no way through the maze from cell " + from + " to " + to);
			List<Vector3> route = new List<Vector3>();
			// Walking back from the target through the predecessors and inserting each centre at
			// the front yields the centres from start to target.
			for (int cell = to; cell != from; cell = previous[cell])
			{
				route.Insert(0, Centre(cell));
			}
			route.Insert(0, Centre(from));
			return route;
		}

		/// <summary>
		/// A finger put on the animal and drawn through the points, a little each frame.
		/// </summary>
		static void Lead(MazeAnimal animal, List<Vector3> points)
		{
			Host.PointerDown(Play.ScreenOf(points[0]));
			Host.Frame();
			for (int i = 1; i < points.Count; i++)
			{
				// Each leg is split into moves of at most 0.03 units, one frame each, so a leg of
				// 0.1 takes 4 frames.
				int steps = Mathf.CeilToInt(Vector3.Distance(points[i - 1], points[i]) / 0.03f);
				for (int s = 1; s <= steps; s++)
				{
					Host.PointerMove(Play.ScreenOf(Vector3.Lerp(points[i - 1], points[i], (float)s / steps)));
					Host.Frame();
				}
			}
			Host.PointerUp();
			Host.Frame();
		}
	}
}
