/*
 * Tweens a cloud with iTween in local space at a constant linear speed, toward a target built from
 * the given point and the cloud's current local y and z. It sends OnCloudReachedDestination on
 * arrival, and the controller then restarts it from the source.
 */
using UnityEngine;

public class AirportCloud : DispatchingMonoBehaviour
{
    public float cloudSpeed = 0.2f;
    
    public void StartMovingFromSource( Vector3 destination, Vector3 source )
    {
        // Jumps to the source first, then tweens toward the destination.
        transform.localPosition = GetPositionForCloud(source);
        StartMoving(destination);
    }
    
    public void StartMoving( Vector3 destination )
    {
        iTweenParams hash = new iTweenParams();
        hash.position = GetPositionForCloud(destination);
        // With speed given instead of time, farther targets take longer to reach.
        hash.speed = cloudSpeed;
        hash.isLocal = true;
        hash.easeType = iTween.EaseType.linear;
        hash.onComplete = "OnDestinationReached";
        hash.onCompleteTarget = gameObject;
        
        iTween.MoveTo(gameObject, hash.ToHash());
    }
    
    private Vector3 GetPositionForCloud(Vector3 normalPosition)
    {
        float yPosition = transform.localPosition.y;
        float zPosition = transform.localPosition.z;
        
        // Takes the target from the given point, with the cloud's own current local y and z passed
        // in through Vector3Helper.ModifyYZ.
        Vector3 cloudPosition = Vector3Helper.ModifyYZ(normalPosition, yPosition, zPosition);
        return cloudPosition;
    }
    
    void OnDestinationReached()
    {
        DispatchMessage("OnCloudReachedDestination", this);
    }
    
    public void StopMoving()
    {
        iTween.Stop(gameObject);
    }
}
