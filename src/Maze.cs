/*
 * Builds each round of the maze game and counts found items. Reset restores cells and walls, drops
 * random obstacles and carves passages with a random walk. It then places one animal container and
 * one item spot per wanted item, lets ItemSelecter fill the spots and pairs each animal with an
 * item. The spawns list holds cells still free for placement, and each placement removes its cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Maze : DispatchingMonoBehaviour
{
	private MazeWall[] walls;
	List<GameObject> obstacles;
	
	List<MazeCell> cells;
	List<MazeCell> spawns;
	MazeCell cell;
	/// <summary>
	/// GetItemPlacement reads a cell index as row * xMazeSize + column, so cell names must follow
	/// this numbering.
	/// </summary>
	public const int xMazeSize = 8;
	public const int yMazeSize = 6;
	
	public MazeAnimalContainer prefabContainer;
	public GameObject prefabWall;
	public GameObject prefabSpot;
	public GameObject[] prefabObstacles;
	
	int totalItems;
	int itemsCounter;
	
	ItemSelecter selecter;
	
	List<MazeAnimal> animals;
	List<MazeAnimalContainer> containers;
	List<Transform> spots;
	#region Unity events
	void Awake()
	{
		walls = GetComponentsInChildren<MazeWall>();
		obstacles = new List<GameObject>();
		spawns = new List<MazeCell>();
		selecter = UnityObjectHelper.FindObjectByType<ItemSelecter>();
		containers = new List<MazeAnimalContainer>();
		spots = new List<Transform>();
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
			
	}
	#endregion
	/// <summary>
	/// Each pass uses up two spawn cells, one for the container and one for its spot, plus one
	/// animal template, which GetAny removes from the list.
	/// </summary>
	void PlaceElements(int count)
	{
		Vector3 spawnposition;
		spawnposition = new Vector3();
		containers.Clear();
		spots.Clear();
		animals = new List<MazeAnimal>(transform.Find("Animals").GetComponentsInChildren<MazeAnimal>());
		for(int i = 0; i < count; i++)
		{
			MazeAnimalContainer container = Instantiate(prefabContainer)  as MazeAnimalContainer;
			containers.Add(container);
			container.transform.parent = transform;
			int spawnIndex = Mathf2.BetterRandomInt(0, spawns.Count - 1);
			
			spawnposition = spawns[spawnIndex].transform.localPosition;
			spawnposition.y += -0.15f;
			// Each container gets its own depth: i = 0 gives -0.5, and i = 2 gives -0.7.
			spawnposition.z = -0.5f - 0.1f * i;
			
			container.transform.localPosition = spawnposition;
			int spotIndex = int.Parse((spawns[spawnIndex].transform).name);
			
			spawns.RemoveAt(spawnIndex);
			
			GameObject spot = Instantiate(prefabSpot) as GameObject;
			spots.Add(spot.transform);
		
			spot.transform.parent = transform.FindChild("spots");
		
			spawnposition = GetItemPlacement(spotIndex);
			spawnposition.z = -0.01f;
			spot.transform.localPosition = spawnposition;
			

			MazeAnimal animal = container.GetAny(animals);
			animal.AddEventListener(gameObject);
			container.AddEventListener(gameObject);
		}
	}

	public void SetItemsToAnimals()
	{
		for(int i = 0; i < containers.Count; i++)
		{
			// containers and spots were filled in the same loop, so index i pairs each animal with
			// the item on its own spot.
			containers[i].AnimalInstance.WantItem(spots[i].GetComponentInChildren<Item>());
			containers[i].AnimalInstance.Item.AddEventListener(gameObject);
			AddEventListener(containers[i].AnimalInstance.Item.gameObject);
		}
	}
	
	/// <summary>
	/// Looks for a free spawn in a column right or left of the origin's column. It searches first
	/// toward smaller indices, row by row, then toward larger ones, and otherwise takes a random
	/// spawn. Whichever cell is returned leaves spawns.
	/// </summary>
	public Vector3 GetItemPlacement(int index)
	{
		Vector3 placement;
		// Example, index 10 (row 1, column 2): at i = 0, R = 16 and L = 4 fail the column tests;
		// at i = 1, R = 7 (column 7) is used if cell 7 is still free.
		for(int i = 0; i <= Mathf.FloorToInt(index/xMazeSize); i++)
		{
			int yClosingIndex = yMazeSize - i;
			int closestIndexR = index - i * xMazeSize + yClosingIndex;
			int closestIndexL = index - i * xMazeSize - yClosingIndex;
			
			if(closestIndexR % xMazeSize > index % xMazeSize && GetFreePosition(closestIndexR, out placement))
			{
				return placement;
			}
			if(closestIndexL % xMazeSize < index % xMazeSize && GetFreePosition(closestIndexL, out placement))
			{
				return placement;
			}
		}
		
		for(int i = 0; i < (yMazeSize - Mathf.FloorToInt(index/xMazeSize) + 1); i++)
		{
			int yClosingIndex = yMazeSize - i;
			int closestIndexR = index + i * xMazeSize + yClosingIndex;
			int closestIndexL = index + i * xMazeSize - yClosingIndex;
			
			if(closestIndexR % xMazeSize > index % xMazeSize && GetFreePosition(closestIndexR, out placement))
				return placement;
			
			if(closestIndexL % xMazeSize < index % xMazeSize && GetFreePosition(closestIndexL, out placement))
				return placement;
		}
		
		int id = UnityEngine.Random.Range(0, spawns.Count);
		
		placement = spawns[id].transform.localPosition;
		spawns.RemoveAt(id);
		
		return placement;
	}
	
	bool GetFreePosition(int index, out Vector3 position)
	{
		position = Vector3.zero;
		if(spawns.Exists(c=> int.Parse(c.gameObject.name) == index))
		{
			int i = spawns.FindIndex(c=> int.Parse(c.gameObject.name) == index);
			
			position = spawns[i].transform.localPosition;
			spawns.RemoveAt(i);
			
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// The steps run in a fixed order. Obstacles must remove their cells from cells and spawns
	/// before the path is carved and elements are placed. ItemSelecter.Reset needs the spots
	/// created by PlaceElements before SetItemsToAnimals reads their items.
	/// </summary>
	public void Reset(int totalItems)
	{
		this.totalItems = totalItems;
		itemsCounter = 0;
		
		cells = new List<MazeCell>(transform.FindChild("cells").GetComponentsInChildren<MazeCell>());
		
		spawns.Clear();
		spawns.AddRange(cells.FindAll(c=>!c.preventFromPlacement));
		cells.ForEach(c=>c.Reset());
		
		for(int i = 0; i < walls.Length; i++)
		{
			walls[i].SwitchActivation(true);
		}
		
		obstacles.ForEach(o=>Destroy(o));
		obstacles.Clear();
		
		selecter.Clear();
		CreateObstacles(Mathf2.BetterRandomInt(2, 3));
		
		CreatePath();
		
		PlaceElements(totalItems);
		selecter.Reset();
		SetItemsToAnimals();
	}
	
	#region Event handlers
	void OnItemHighlighted(Item item)
	{
		DispatchMessage("OnUnhighlight", item);
	}
	
	void OnItemFound()
	{
		// Sent from MazeAnimal.RetrieveItem; reaching totalItems ends the round.
		itemsCounter++;
		
		if(itemsCounter == totalItems)
			DispatchMessage("OnAllItemsFound", null);
	}
	#endregion
	
	/// <summary>
	/// Obstacle cells leave cells and spawns and are closed. The last one stays in the cell field,
	/// where CreatePath starts.
	/// </summary>
	void CreateObstacles(int count)
	{
		Transform parent = transform.FindChild("obstacles");
		for(int i = 0; i < count; i++)
		{
			int index = Mathf2.BetterRandomInt(0, cells.Count - 1);
			if(index > cells.Count) return;
			
			cell = cells[index];
			cells.RemoveAt(index);
			spawns.RemoveAll(t=>t.name == cell.id.ToString());
			cell.Close();
			GameObject g = Instantiate(prefabObstacles[Mathf2.BetterRandomInt(0, prefabObstacles.Length - 1)]) as GameObject;
			g.transform.parent = parent;
			g.transform.position = cell.transform.position;
			obstacles.Add(g);
		}
	}
	
	/// <summary>
	/// Random walk that opens walls. Whenever the current cell is null or already visited, a random
	/// cell is taken out of cells and the walk continues from it. The loop ends only when every
	/// cell has been taken out that way.
	/// </summary>
	void CreatePath()
	{
		while(cells.Count > 0)
		{
			if(cell == null || cell.IsVisited)
			{
				int index = Mathf2.BetterRandomInt(0, cells.Count - 1);
				if(index > cells.Count) return;
				
				cell = cells[index];
				cells.RemoveAt(index);
			}

			cell = cell.ConnectAdjacentCell();
		}
	}
}
