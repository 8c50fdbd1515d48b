/*
 * Highlights one animal, its item and the maze walls and obstacles. It fades this object to
 * half-transparent black and moves those objects one unit toward the main camera. The four Add
 * calls must come first: each records the object's position, and Hide restores exactly those
 * positions. isActivated keeps repeated Show or Hide calls from shifting the objects twice.
 */
using UnityEngine;

public class MazeGuide : MonoBehaviour
{
	public float timer;
	Transform walls;
	Vector3 wallsPosition;
	Transform obstacles;
	Vector3 obstaclesPosition;
	
	MazeAnimal animal;
	Vector3 animalPosition;
	Item item;
	Vector3 itemPosition;
	
	Vector3 offset;
	
	bool isActivated;
	#region Unity events
	void Awake()
	{
		// Computed once, so moving this object or the camera later does not change the shift.
		offset = Vector3.Normalize(Camera.mainCamera.transform.position - transform.position);
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	#endregion
	void FadeOut()
	{
		iTween.ColorTo(gameObject, new Color(0, 0, 0, 0f), 1f);
	}
	
	void FadeIn()
	{
		iTween.ColorTo(gameObject, new Color(0, 0, 0, 0.5f), 1f);
	}
	
	public void AddMazeWalls(Transform walls)
	{
		this.walls = walls;
		this.wallsPosition = walls.position;
	}
	
	public void AddMazeObstacles(Transform obstacles)
	{
		this.obstacles = obstacles;
		this.obstaclesPosition = obstacles.position;
	}
	
	public void AddAnimal(MazeAnimal animal)
	{
		this.animal = animal;
		this.animalPosition = animal.transform.position; 
	}
	
	public void AddItem(Item item)
	{
		this.item = item;
		this.itemPosition = item.transform.position;
	}
	
	public void Show()
	{
		if(!isActivated)
		{
			FadeIn();
			walls.position += offset;
			obstacles.position += offset;
			animal.transform.position += offset;
			item.transform.position += offset;
			
			isActivated = true;
		}	
	}
	
	public void Hide()
	{
		if(isActivated)
		{
			FadeOut();
			walls.position = wallsPosition;
			obstacles.position = obstaclesPosition;
			animal.transform.position = animalPosition;
			item.transform.position = itemPosition;
			
			isActivated = false;
		}
	}
}
