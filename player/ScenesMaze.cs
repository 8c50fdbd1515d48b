using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The maze minigame: an 8 by 6 grid of cells with a wall between each two neighbours, the
	/// animals and items that the rounds copy, and the end animals.
	/// </summary>
	public static class ScenesMaze
	{
		public const float Cell = 0.3f;

		static readonly AnimalType[] MazeAnimals = { AnimalType.Hippo, AnimalType.Coon, AnimalType.Cow, AnimalType.Bear };
		static readonly Item.ItemType[] Items = { Item.ItemType.suitcaseBlue, Item.ItemType.suitcaseGreen, Item.ItemType.bagYellow, Item.ItemType.bagSport, Item.ItemType.luggage };

		[Scene("minigame9maze")]
		static void MazeScene()
		{
			Minigames.Tester();
			GameObject step = Build.Object("Minigame9Step1", null);
			Minigames.Step(step, 0);

			GameObject game = Build.Object("MazeGame", step);
			GameObject items = Build.Object("Items", game, 5f, -1f, 0f);
			for (int i = 0; i < Items.Length; i++)
			{
				ItemTemplate(items, Items[i], 0.4f * i);
			}
			game.AddComponent<ItemSelecter>();

			GameObject maze = Build.Object("Maze", game, 0f, -0.05f, 0f);
			Build.Object("spots", maze);
			Build.Object("obstacles", maze);
			Grid(maze);
			GameObject animals = Build.Object("Animals", maze, 5f, 1f, 0f);
			for (int i = 0; i < MazeAnimals.Length; i++)
			{
				Animal(animals, MazeAnimals[i], 0.5f * i);
			}
			Maze script = maze.AddComponent<Maze>();
			script.prefabContainer = Container();
			script.prefabSpot = Host.Prefab(Build.Object("MazeSpot", null)).AddComponent<MazeSpot>().gameObject;
			script.prefabObstacles = new GameObject[] { Obstacle("Rock"), Obstacle("Barrel") };

			GameObject guide = Build.Object("Guide", step, 0f, 0f, -1.5f);
			Build.Sprite(guide, "Guide", 2.7f, 2f).color = new Color(0f, 0f, 0f, 0f);
			guide.AddComponent<MazeGuide>();

			EndAnimals(step);
			step.AddComponent<Minigame9Step1>().rounds = 4;
		}

		static int Layer(string name)
		{
			return LayerMask.NameToLayer(name);
		}

		/// <summary>
		/// Cells named by their index, row by row from the top left, each knowing its neighbours;
		/// a wall between each two neighbours and a border around them all.
		/// </summary>
		static void Grid(GameObject maze)
		{
			GameObject cellsParent = Build.Object("cells", maze);
			GameObject walls = Build.Object("walls", maze);
			MazeCell[] cells = new MazeCell[Maze.xMazeSize * Maze.yMazeSize];
			for (int i = 0; i < cells.Length; i++)
			{
				cells[i] = Build.Object(i.ToString(), cellsParent, CellX(i % Maze.xMazeSize), CellY(i / Maze.xMazeSize), 0f).AddComponent<MazeCell>();
				cells[i].adjacency = new List<MazeCell>();
			}
			for (int i = 0; i < cells.Length; i++)
			{
				int column = i % Maze.xMazeSize;
				int row = i / Maze.xMazeSize;
				if (column + 1 < Maze.xMazeSize)
				{
					Join(cells[i], cells[i + 1]);
					Wall(walls, "Wall", CellX(column) + Cell * 0.5f, CellY(row), 0.02f, Cell).AddComponent<MazeWall>();
				}
				if (row + 1 < Maze.yMazeSize)
				{
					Join(cells[i], cells[i + Maze.xMazeSize]);
					Wall(walls, "Wall", CellX(column), CellY(row) - Cell * 0.5f, Cell, 0.02f).AddComponent<MazeWall>();
				}
			}
			GameObject border = Build.Object("border", maze);
			float width = Cell * Maze.xMazeSize;
			float height = Cell * Maze.yMazeSize;
			Wall(border, "Left", -width * 0.5f - 0.05f, 0f, 0.1f, height + 0.2f);
			Wall(border, "Right", width * 0.5f + 0.05f, 0f, 0.1f, height + 0.2f);
			Wall(border, "Top", 0f, height * 0.5f + 0.05f, width + 0.2f, 0.1f);
			Wall(border, "Bottom", 0f, -height * 0.5f - 0.05f, width + 0.2f, 0.1f);
		}

		public static float CellX(int column)
		{
			return (column - (Maze.xMazeSize - 1) * 0.5f) * Cell;
		}

		public static float CellY(int row)
		{
			return ((Maze.yMazeSize - 1) * 0.5f - row) * Cell;
		}

		static void Join(MazeCell a, MazeCell b)
		{
			a.adjacency.Add(b);
			b.adjacency.Add(a);
		}

		/// <summary>
		/// A wall deep enough to stand across the cells and the paths drawn in front of them.
		/// </summary>
		static GameObject Wall(GameObject parent, string name, float x, float y, float width, float height)
		{
			GameObject wall = Build.Object(name, parent, x, y, 0f);
			wall.layer = Layer("Wall");
			Build.Sprite(wall, "MazeWall", width, height);
			BoxCollider box = wall.AddComponent<BoxCollider>();
			box.size = new Vector3(width, height, 1.1f);
			box.center = new Vector3(0f, 0f, -0.45f);
			return wall;
		}

		static GameObject Obstacle(string name)
		{
			GameObject obstacle = Build.Object(name, null);
			obstacle.layer = Layer("Obstacle");
			Build.Sprite(obstacle, name, 0.26f, 0.26f);
			BoxCollider box = obstacle.AddComponent<BoxCollider>();
			box.size = new Vector3(0.26f, 0.26f, 1.1f);
			box.center = new Vector3(0f, 0f, -0.45f);
			return Host.Prefab(obstacle);
		}

		/// <summary>
		/// An item that the selecter copies onto the spots; its sprite bears its type's name, which
		/// the reminders show.
		/// </summary>
		static void ItemTemplate(GameObject parent, Item.ItemType type, float x)
		{
			GameObject item = Build.Object(type.ToString(), parent, x, 0f, 0f);
			item.layer = Layer("Item");
			Build.Sprite(item, type.ToString(), 0.2f, 0.2f);
			BoxCollider box = item.AddComponent<BoxCollider>();
			box.size = new Vector3(0.15f, 0.15f, 2f);
			Build.Sprite("Lights", item, 0f, 0f, 0.01f, 0.4f, 0.4f);
			item.AddComponent<Item>().id = type;
		}

		/// <summary>
		/// An animal that the rounds copy into the maze: the shared animal at a cell's scale, with
		/// its body above its feet, a trigger at its feet and one at its head that meet the items.
		/// </summary>
		static void Animal(GameObject parent, AnimalType type, float x)
		{
			AirportAnimal animal = Animals.Animal<AirportAnimal>(type, parent, x, 0f, 0f);
			GameObject root = animal.gameObject;
			HappyArms(root);
			root.GetComponent<BoxCollider>().center = new Vector3(0f, Animals.Height * 0.5f, 0f);
			Build.Sound("ConnectSound", root.transform.Find("Sounds").gameObject, 0.5f);
			Build.Point("reminderPoint", root, 0f, Animals.Height * 1.1f, -0.1f);
			Build.Object("Emitter", root, 0f, Animals.Height * 0.5f, -0.2f).AddComponent<ParticleEmitter>();

			MazeAnimal maze = root.AddComponent<MazeAnimal>();
			maze.animalType = type;
			maze.speed = 1f;
			GameObject body = Build.Object("rigidbody", root);
			body.AddComponent<Rigidbody>().isKinematic = true;
			Trigger(body, "feet", 0f, AnimalTrigger.BodyPart.feet, maze);
			Trigger(body, "head", Animals.Height * 0.9f, AnimalTrigger.BodyPart.head, maze);

			MazePathLine line = root.AddComponent<MazePathLine>();
			line.smooth = 0.02f;
			line.green = Color.green;
			root.transform.localScale = Vector3.one * 0.15f;
		}

		static void HappyArms(GameObject animal)
		{
			Build.Animation(animal.transform.Find("Animal/Arms").gameObject, "HappyArms", 0.5f).playAutomatically = false;
		}

		static void Trigger(GameObject body, string name, float y, AnimalTrigger.BodyPart part, MazeAnimal animal)
		{
			GameObject go = Build.Object(name, body, 0f, y, 0f);
			Build.Trigger(go, 0.5f, 0.5f).size = new Vector3(0.5f, 0.5f, 0.5f);
			AnimalTrigger trigger = go.AddComponent<AnimalTrigger>();
			trigger.part = part;
			trigger.mazeAnimalRef = animal;
		}

		/// <summary>
		/// What each animal is put in: a walk clip, and the reminder of the item it wants.
		/// </summary>
		static MazeAnimalContainer Container()
		{
			GameObject container = Build.Object("MazeAnimalContainer", null);
			Build.Animation(container, "AnimalWalk", 0.6f).playAutomatically = false;
			container.animation.wrapMode = WrapMode.Loop;
			GameObject holder = Build.Object("Holder", container);
			GameObject reminder = Build.Object("Reminder", holder);
			tk2dSprite sprite = Build.Sprite(reminder, Items[0].ToString(), 0.2f, 0.2f);
			typeof(ItemReminder).GetField("itemSprite", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(reminder.AddComponent<ItemReminder>(), sprite);
			return Host.Prefab(container.AddComponent<MazeAnimalContainer>());
		}

		/// <summary>
		/// The animals shown at the end, behind the maze: the dark mask fades in, they show, the
		/// lights turn.
		/// </summary>
		static void EndAnimals(GameObject step)
		{
			GameObject end = Build.Object("EndAnimals", step, 0f, 0f, 3f);
			Build.Animation(end, "EndAnimalsShow", 1f, 1f, "OnAnimalsShowed").playAutomatically = false;
			GameObject mask = Build.Object("DarkMask", end, 0f, 0f, 0.5f);
			Build.Sprite(mask, "EndDarkMask", 2.7f, 2f).color = new Color(0f, 0f, 0f, 0.5f);
			Build.Animation(mask, "EndDarkMaskFadeIn", 0.5f, 0.5f, "OnFadedIn").playAutomatically = false;
			mask.AddComponent<EndDarkMask>();
			mask.AddComponent<EndAnimalsDarkMask>();

			GameObject objects = Build.Object("Objects", end);
			Build.Sprite("Lights", objects, 0f, 0f, 0.2f, 2f, 2f);
			GameObject animals = Build.Object("Animals", objects, 0f, -0.4f, 0f);
			foreach (AnimalType type in new AnimalType[] { AnimalType.Hippo, AnimalType.Monkey })
			{
				GameObject animal = Animals.Animal<AirportAnimalEnd>(type, animals, type == AnimalType.Hippo ? -0.4f : 0.4f, 0f, 0f).gameObject;
				HappyArms(animal);
				animal.transform.localScale = Vector3.one * 0.4f;
			}

			GameObject particles = Build.Object("EndParticles", end);
			particles.AddComponent<ParticleSystem>().playOnAwake = false;
			Build.Sound(particles, 2f);
			particles.AddComponent<EndParticles>();
			end.AddComponent<EndAnimalsScript>();
		}
	}
}
