using UnityEngine;
using System.Collections.Generic;

/*
 * It not only manage all of the clouds, 
 * but also provide the appear and disappear locations so that
 * the clouds can move between those locations. 
 */
public class CloudManagerGame1 : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector; a speed of zero makes the iTween move never finish.
	/// </summary>
	public float cloudSpeed ;

	Transform cloudDissappearPosition ;
	Transform cloudAppearPosition ;

	List<CloudGame1> cloudList ;

	void Start ()
	{
		cloudAppearPosition = transform.Find("cloudAppearPosition");
		cloudDissappearPosition = transform.Find("cloudDisappearPosition");

		cloudList = UnityObjectHelper.FindObjectsByTypeAsList<CloudGame1>();
		StartCloudsAnimation ();
	}
	
	void Update ()
	{		
	
	}
	
	public Transform GetCloudDissappearPosition()
	{
		return cloudDissappearPosition ;
	}
	
	public Transform GetCloudAppearPosition()
	{
		return cloudAppearPosition ;
	}
	
	void StartCloudsAnimation()
	{
		foreach( CloudGame1 cloud in cloudList)
		{
			cloud.SetSpeed( this.cloudSpeed );
			cloud.MoveTowardDisappearingPosition();
		}
	}

	void OnCloudReachEnd( CloudGame1 cloud )
	{
		cloud.SetToAppearPosition() ;
		cloud.MoveTowardDisappearingPosition();
	}


}
