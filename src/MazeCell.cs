/*
 * One maze grid cell whose id, parsed from its name, doubles as the label of the region it has
 * been joined to. Close switches off its walls and detaches it from its neighbours.
 * ConnectAdjacentCell opens a wall to a random neighbour of another region and returns that
 * neighbour. Reset restores the id, the flags and the neighbour list saved in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MazeCell : MonoBehaviour
{
	public int id;
	public bool preventFromPlacement;
	private List<MazeCell> backup;
	
	bool isVisited;
	bool isClosed;
	
	public List<MazeCell> adjacency;
	/// <summary>
	/// Shared by every cell; any cell's Reset clears it for the next build.
	/// </summary>
	static List<MazeCell> visitedCells;
	#region Unity events
	void Awake()
	{
		int.TryParse(name, out id);
		backup = new List<MazeCell>();
		backup.AddRange(adjacency);
		if(visitedCells == null)
			visitedCells = new List<MazeCell>();
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{

	}
	#endregion
	public bool IsVisited
	{
		get{return isVisited;}
	}
	
	public void Close()
	{
		//switch off the walls towards adjacent cells
		//and remove this cell from their adjacency
		for(int i = 0; i < adjacency.Count; i++)
		{
			Ray ray = new Ray(transform.position, Vector3.Normalize(adjacency[i].transform.position - transform.position));
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit, Vector3.Distance(transform.position, adjacency[i].transform.position), 1<<LayerMask.NameToLayer("Wall")))
			{
				hit.transform.gameObject.GetComponent<MazeWall>().SwitchActivation(false);
				// The neighbour forgets this cell only when a wall was found between them.
				adjacency[i].adjacency.RemoveAll(cell=>cell.id == id);
			}
		}
		adjacency.Clear();
		isClosed = true;
	}
	
	public MazeCell ConnectAdjacentCell()
	{
		visitedCells.Add(this);
		isVisited = true;
		// Neighbours already carrying this id belong to the same region, so no wall to them is
		// opened.
		adjacency.RemoveAll(cell=>cell.id == id);
		if(adjacency.Count > 0)
		{
			int i = Mathf2.BetterRandomInt(0, adjacency.Count - 1);
			//adjacent index, remove it after it has been visited
			MazeCell adjacent = adjacency[i];
			Ray ray = new Ray(transform.position, Vector3.Normalize(adjacent.transform.position - transform.position));
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit, Vector3.Distance(transform.position, adjacent.transform.position), 1<<LayerMask.NameToLayer("Wall")))
			{
				hit.transform.gameObject.GetComponent<MazeWall>().SwitchActivation(false);
				if(adjacent.isVisited)
				{
					// Joining a visited region relabels its visited cells with this id.
					visitedCells.Where(cell=>cell.id == adjacent.id).ToList().ForEach(cell=> cell.id = id);
				}
				adjacent.id = id;
				adjacency.RemoveAt(i);
			}
			
			// Returned even when no wall was hit; in that case it keeps its id and stays in
			// adjacency.
			return adjacent;
		}
		
		return null;
	}
	
	public void Reset()
	{
		int.TryParse(name, out id);
		isVisited = false;
		isClosed = false;
		adjacency.AddRange(backup);
		if(visitedCells.Count > 0)
		{
			visitedCells.Clear();
		}
	}
}
