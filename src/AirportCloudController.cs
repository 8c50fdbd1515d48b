/*
 * Loops every child cloud between two marker children. StartClouds sends each cloud toward
 * CloudDestination from wherever it stands. Each arrival message sends that cloud back to
 * CloudSource to run again, and marker positions are read once in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirportCloudController : MonoBehaviour
{
    private List<AirportCloud> clouds;
    private Vector3 cloudSource;
    private Vector3 cloudDestination;
    
    void Awake()
    {
        clouds = new List<AirportCloud>(GetComponentsInChildren<AirportCloud>());
        // Listening to each cloud routes its arrival messages to OnCloudReachedDestination.
        clouds.ForEach(delegate(AirportCloud cloud) {
            cloud.AddEventListener(gameObject);
        });
        
        cloudSource = transform.FindChild("CloudSource").localPosition;
        cloudDestination = transform.FindChild("CloudDestination").localPosition;
    }

	public void StartClouds()
    {
        clouds.ForEach(delegate(AirportCloud cloud ) {
            cloud.StartMoving(cloudDestination);
        });
    }
    
    public void StopClouds()
    {
        clouds.ForEach(delegate( AirportCloud cloud ) {
            cloud.StopMoving();
        });
    }
    
    void OnCloudReachedDestination( AirportCloud airportCloud )
    {
        // Only the arriving cloud restarts, so each cloud loops on its own timing.
        airportCloud.StartMovingFromSource(cloudDestination, cloudSource);
    }
}
