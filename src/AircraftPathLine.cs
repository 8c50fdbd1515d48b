/*
 * Lets the player draw a flight path for the aircraft on the same object and passes that path to
 * it. FixedUpdate runs a small state machine. Idle waits until the aircraft is selected.
 * CreatingLine clears the old path and seeds it with the aircraft position. DrawingLine samples
 * the mouse at most every 0.01 seconds, appends points at least 0.005 units apart, and gives the
 * whole list to the aircraft on each step. A raycast between the last point and the new one tells
 * the aircraft when the path crosses a Terminal. Releasing the touch returns to Idle, and
 * OnlyDrawing stops point sampling until TurnOffDrawOnly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AircraftPathLine : DispatchingMonoBehaviour {

	private Aircraft followingAircraft;
	private float drawInterval = 0.01f;
	private float minDrawDistance = 0.005f;
	private List<Vector3> points;
	private float lastDrawTime;
	private VectorLine lineGraphic;
	private bool canAddPoints = true;

	public Material material;
	
	private enum LineState{
		Idle,
		CreatingLine,
		DrawingLine,
		OnlyDrawing
	}

	private LineState currentLineState;

	// Use this for initialization
	void Start () {
		currentLineState = LineState.Idle;
		points = new List<Vector3>();
		followingAircraft = GetComponent<Aircraft>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		switch (currentLineState) {
			case LineState.Idle:
				HandleIdleState ();
				break;
			case LineState.CreatingLine:
				HandleCreatingLine();
				break;
			case LineState.DrawingLine:
				HandleDrawing();
				break;
		}



	}

	public void AppendCustomLine(Vector3 point1, Vector3 point2){
		points.Add(point1);
		points.Add(point2);
	}

	public void AppendCustomLine(Vector3 point1, Vector3 point2, Vector3 point3){
		points.Add(point1);
		points.Add(point2);
		points.Add(point3);
	}

	public List<Vector3> CreateCustomLine(Vector3 point1, Vector3 point2){
		List<Vector3> pointlist = new List<Vector3>();
		pointlist.Add(point1);
		pointlist.Add(point2);
		// Replaces the live path list, so a list obtained earlier from GetPath is no longer the
		// one being extended.
		points = pointlist;
		return pointlist;
	}

	void HandleCreatingLine(){
		ClearPath();
		lineGraphic = null;
		points.Clear();
		// The seed point uses the aircraft position with z forced to 0.29.
		points.Add(Vector3Helper.ModifyZ(followingAircraft.transform.position, 0.29f));
		followingAircraft.SwitchState(Aircraft.AirplaneState.FlyingAutomatic);
		currentLineState = LineState.DrawingLine;
	}

	void HandleIdleState(){
		if(followingAircraft.IsSelected()){
			currentLineState = LineState.CreatingLine;
		}
	}

	void HandleDrawing(){
		// realtimeSinceStartup keeps the sampling interval unaffected by the game's time scale.
		if(!Input.GetMouseButtonUp(0) && Time.realtimeSinceStartup - lastDrawTime > drawInterval){
			lastDrawTime = Time.realtimeSinceStartup;
			Vector3 mouseWorldPoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			mouseWorldPoint.z = followingAircraft.transform.position.z;
			AddPoints(mouseWorldPoint);
		}

		// StartFollowing receives the whole list on every physics step, not only on steps where a
		// point was added.
		if(points.Count > 0){
			followingAircraft.StartFollowing(points);
		}
	}

	void AddPoints(Vector3 worldMouse){
		// New points are only added after an existing point, which HandleCreatingLine always
		// provides.
		if(points.Count>0){
			Vector3 lastPoint = points[points.Count-1];
			if(Vector3.Distance(worldMouse, lastPoint) >= minDrawDistance){
				Transform foundTransform = DoRayCast(lastPoint, worldMouse);
				
				if(foundTransform != null){
					CheckForTerminal(foundTransform);
				}

				if(canAddPoints){
					AddPoint(worldMouse);
				}
			}
		}
	}

	void CheckForTerminal(Transform foundTransform){
		Terminal terminal = foundTransform.GetComponent<Terminal>();
		if(terminal){
			followingAircraft.OnTerminalConnected(terminal);			

		}
	}

	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch){
		if(currentLineState == LineState.DrawingLine){
			followingAircraft.UnSelect();
			currentLineState = LineState.Idle;
		}
	}

	public void DrawPoints(List<Vector3> points){

		if(points.Count > 1 && lineGraphic != null){

			// The copy is reversed so the line runs from the newest point back to the oldest, and
			// the caller's list is left unchanged.
			List<Vector3> reversePoints = new List<Vector3>(points);
			reversePoints.Reverse();

			lineGraphic.Resize(reversePoints.ToArray());
			Vector.SetTextureScale(lineGraphic, 1f);
			
			Vector.DrawLine3D(lineGraphic);
		}
	}

	public void ClearPath(){
		if(lineGraphic != null){
			Vector.DestroyLine(ref lineGraphic);
		}
	}

	void AddPoint(Vector3 point){
		points.Add(point);

		// The graphic is created once the second point exists, because a line needs two points;
		// later points only resize it in DrawPoints.
		if(points.Count==2 && lineGraphic == null){

			lineGraphic = new VectorLine(string.Empty,
					                     points.ToArray(),
					                     material, 
			          				     10f, 
					                     LineType.Continuous,
					                     Joins.Fill);
		}

		DrawPoints(points);

	}

	public void TurnOnDrawOnly(){
		canAddPoints = false;
		currentLineState = LineState.OnlyDrawing;
	}

	public void TurnOffDrawOnly(){
		canAddPoints = true;
		currentLineState = LineState.Idle;
	}

	public List<Vector3> GetPath(){
		return points;
	}

	Transform DoRayCast(Vector3 _from, Vector3 _to){
		Vector3 direction = _to - _from;
		float distance = direction.magnitude;
		direction.Normalize();
		RaycastHit hit = new RaycastHit();
		// When the ray hits nothing, hit keeps its default value and the returned transform is
		// null.
		Physics.Raycast(_from, direction, out hit, distance);
		return hit.transform;
	}
	public void ColorLineGreen(){
		if(lineGraphic != null){
			Vector.SetColor(lineGraphic, Color.green);
		}
	}


}
