/*
 * Lets the player draw a path from this maze animal by dragging: a touch clears the points and
 * enters the drawing state, Update appends points spaced by smooth while raycasts between them hit
 * no wall or obstacle, and release finishes the path. The VectorLine turns green, plays a sound
 * and sends PathConnectedToItem once a segment crosses the item whose id matches this animal's
 * item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MazePathLine : DispatchingMonoBehaviour
{
	private enum pathlineStates
	{
		clear,
		drawing,
		finished
	}
	
	public Material material;
	public float smooth;
	public Color green;
	
	private int layerWall;
	private int layerObstacle;
	private int layerItem;
	private Maze maze;
	
	private List<Vector3> points;
	private VectorLine line;
	private Color color;
	private pathlineStates state;
	private Vector3 lastposition;
	private float depthPosition;
	private float inactiveTime;
	
	private AudioSource audioConnect;
	
	private void Awake()
	{
		maze = UnityObjectHelper.FindObjectByType<Maze>();
		points = new List<Vector3>();
		state = pathlineStates.clear;
		// The gap-filling loop divides by smooth and steps by it, so a non-positive value is
		// replaced with 0.01.
		smooth = smooth <= 0 ? 0.01f : smooth;
		layerWall = LayerMask.NameToLayer("Wall");
		layerObstacle = LayerMask.NameToLayer("Obstacle");
		layerItem = LayerMask.NameToLayer("Item");
		
		audioConnect = transform.FindChild("Sounds/ConnectSound").audio;
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
		switch (state)
		{
		case pathlineStates.drawing:
			AddNextPoint();
			break;
			
		default:
			break;
		}
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		points.Clear();
		DispatchMessage("OnPathlineCanceled", null);
		
		color = Color.white;
		ColorLine(color);
		
		state = pathlineStates.drawing;
		points.Add(transform.position);
		
		GetComponent<MazeAnimal>().Item.ShowLights();
		
		// The screen point is projected into the world and moved onto the plane at depthPosition,
		// as UpdatePosition does, so later distances are measured in that plane.
		Vector3 currentPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		currentPosition = Vector3Helper.ModifyZ(currentPosition, depthPosition);
		
		lastposition = currentPosition;
		
		DispatchMessage("OnMazePathLineTouched", null);
	}
	
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		if (state == pathlineStates.drawing)
		{
			state = pathlineStates.finished;
			// The first point is the animal's own position, so at least one drawn point is needed
			// before listeners hear the path is ready.
			if (points.Count > 1)
			{
				DispatchMessage("OnPathlineReady", null);
			}
			
			inactiveTime = 0;
		}
		DispatchMessage("OnMazePathLineEnded", null);
	}
	
	public List<Vector3> GetPath
	{
		get {
			return points;
		}
	}
	
	public float DepthPosition
	{
		get {
			return depthPosition;
		}
		set {
			depthPosition = value;
		}
	}
	
	private bool UpdatePosition()
	{
		Vector3 currentPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		currentPosition = Vector3Helper.ModifyZ(currentPosition, depthPosition);
		
		float distanceToLastPosition = Vector3.Distance(currentPosition, lastposition);
		
		// Only update if swipe is far enough and doesn't hits objects
		if (distanceToLastPosition >= smooth)
		{
			RaycastHit hitInfo;
			
			// Example: with smooth 0.1 and the finger 0.35 away, the loop adds three points 0.1
			// apart, each checked for obstacles, and gives up for this frame at the first blocked
			// step.
			if (distanceToLastPosition > smooth*2)
			{
				// fill gaps between frames
				for (int i=0; i < Mathf.FloorToInt(distanceToLastPosition/smooth); i++)
				{
					Vector3 nextPoint = points[points.Count-1] + Vector3.Normalize(currentPosition - points[points.Count-1])*smooth;
					
					if (!FindObstacle(points[points.Count-1], nextPoint, out hitInfo))
					{
						points.Add(nextPoint);
						lastposition = nextPoint;
					}
					else
					{
						return false;
					}
				}
			}
			
			// On true, AddNextPoint appends lastposition, now the finger position, as this frame's
			// final point.
			if (!FindObstacle(points[points.Count-1], currentPosition, out hitInfo))
			{
				lastposition = currentPosition;
				return true;
			}
		}
		
		return false;
	}
	
	private bool FindObstacle(Vector3 origin, Vector3 end, out RaycastHit hitInfo)
	{
		Ray castRay = new Ray(origin, Vector3.Normalize(end-origin));
		// Items are in the mask but never block; an item hit only counts as a connection when its
		// id matches this animal's item.
		if (Physics.Raycast(castRay, out hitInfo, Vector3.Distance(origin, end),  (1 << layerWall) | (1 << layerObstacle) | (1 << layerItem)))
		{
			if (hitInfo.transform.gameObject.layer != layerItem)
			{
				return true;
			}
			else if (GetComponent<MazeAnimal>().Item.id == hitInfo.transform.GetComponent<Item>().id)
			{
				// Comparing with green makes the connection fire once per stroke, since OnTouch
				// resets the color to white.
				if (color != green)
				{
					color = green;
					ColorLine(color);
					audioConnect.Play();
					DispatchMessage("PathConnectedToItem", null);
				}
			}
		}
		
		return false;
	}
	
	private void AddNextPoint()
	{
		if (UpdatePosition())
		{
			inactiveTime = 0;
			
			points.Add(lastposition);
			DrawLine(points);
		}
		else
		{
			inactiveTime += Time.deltaTime;
		}
	}
	
	private void DrawLine(List<Vector3> path)
	{
		if (path.Count > 1)
		{
			if (line == null)
			{
				line = new VectorLine("path", path.ToArray(),
									  material, 15, LineType.Continuous, Joins.Fill);
			}
			line.Resize(path.ToArray());
			Vector.SetTextureScale(line, 1.0f);
			Vector.DrawLine3D(line);
		}
	}
	
	public void ReverseDrawLine(List<Vector3> path)
	{
		if (path.Count > 1)
		{
			if (line == null)
			{
				line = new VectorLine("path", path.ToArray(),
										  material, 15, LineType.Continuous, Joins.Fill);
			}
			// The list is copied before reversing so the caller's list, such as the one GetPath
			// returns, keeps its order.
			List<Vector3> reversePath = new List<Vector3>(path);
			reversePath.Reverse();
			line.Resize(reversePath.ToArray());
			Vector.SetTextureScale(line, 1.0f);
			Vector.DrawLine3D(line);
		}
	}
	
	private void ColorLine(Color color)
	{
		if (line != null)
		{
			Vector.SetColor(line, color);
		}
	}
	
	public void ClearLine()
	{
		Vector.DestroyLine(ref line);
		points.Clear();
	}
}
