using UnityEngine;
using System.Collections;

public class CloudGame1 : MonoBehaviour
{
	float speed ;

	CloudManagerGame1 cloudManager;

	void Start ()
	{		
		cloudManager = UnityObjectHelper.FindObjectByType<CloudManagerGame1> () ;
	}
	
	void Update ()
	{		
		
	}
	
	public void SetSpeed( float newSpeed)
	{
		speed = newSpeed ;
	}

	/// <summary>
	/// Only x changes, so each cloud keeps its own height and depth.
	/// </summary>
	public void MoveTowardDisappearingPosition()
	{
		if( cloudManager == null)
		{
			cloudManager = UnityObjectHelper.FindObjectByType<CloudManagerGame1> () ;
		}

		Vector3 currentPosition = transform.localPosition ;

		float disappearPositionX = cloudManager.GetCloudDissappearPosition().localPosition.x ;

		Vector3 targetPosition = currentPosition.ModifyX( disappearPositionX ) ;

		iTweenParams param = new iTweenParams() ;
		param.position  = targetPosition;
		param.isLocal   = true;
		param.speed = speed;
		param.easeType  = iTween.EaseType.linear;
		param.onComplete = "OnCloudReachEnd" ;
		param.onCompleteTarget = cloudManager.gameObject ;
		
		Hashtable  param1 		= param.ToHash();
		// The cloud is passed back so the manager knows which one to send around again.
		param1.Add("oncompleteparams" , this);

		iTween.MoveTo( gameObject , param1 );
	}

	public void SetToAppearPosition()
	{
		if( cloudManager == null)
		{
			cloudManager = UnityObjectHelper.FindObjectByType<CloudManagerGame1> () ;
		}
		
		Vector3 currentPosition = transform.localPosition ;
		
		float disappearPositionX = cloudManager.GetCloudAppearPosition().localPosition.x ;
		
		Vector3 targetPosition = currentPosition.ModifyX( disappearPositionX ) ;

		transform.localPosition = targetPosition ;

	}
}
