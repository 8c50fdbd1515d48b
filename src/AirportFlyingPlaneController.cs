/*
 * Loops all child planes between two marker children, PlaneSource and PlaneDestination.
 * StartPlanes sends each plane toward the destination. Each time a plane reports arrival, it is
 * placed back at the source and sent again, until StopPlanes halts the tweens.
 */
using System.Collections.Generic;
using UnityEngine;


public class AirportFlyingPlaneController : MonoBehaviour 
{
	private List<AirportFlyingPlane> planes;
	private Vector3 planeSource;
	private Vector3 planeDestination;
	

#region Initialization stuff

	
	private void Awake () 
	{
		planes = new List<AirportFlyingPlane>(GetComponentsInChildren<AirportFlyingPlane>());
		// Registering in Awake puts the listener in place before any plane's Start runs. The
		// method below has the name that the planes dispatch.
		planes.ForEach(delegate( AirportFlyingPlane plane ) { plane.AddEventListener(gameObject); });
		
		planeSource = transform.FindChild("PlaneSource").localPosition;
		planeDestination = transform.FindChild("PlaneDestination").localPosition;
	}
	
#endregion
	
	
#region Plane movement stuff

	
	public void StartPlanes()
	{	
		planes.ForEach(delegate( AirportFlyingPlane plane ) { plane.StartMoving(planeDestination); });
	}
	
	
	public void StopPlanes()
	{
		planes.ForEach(delegate( AirportFlyingPlane plane ) { plane.StopMoving(); });
	}
	
	
	private void OnPlaneReachedDestination( AirportFlyingPlane plane )
	{
		plane.StartMovingFromSource(planeDestination, planeSource); 
	}
	
	
#endregion
	
}
