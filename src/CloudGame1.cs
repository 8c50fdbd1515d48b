/*
 * Moves one cloud horizontally to the manager's disappear x at a set speed. When it arrives, the
 * manager resets it to the appear x and starts it again, so the cloud loops.
 */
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

	public void MoveTowardDisappearingPosition()
	{
		// Looked up on demand, because the manager's Start may call this before this cloud's own
		// Start has run.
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
		
		Hashtable  tweenHash 		= param.ToHash();
		// Passes this cloud to the manager's OnCloudReachEnd, so the manager knows which cloud to
		// restart.
		tweenHash.Add("oncompleteparams" , this);

		iTween.MoveTo( gameObject , tweenHash );
	}

	public void SetToAppearPosition()
	{
		if( cloudManager == null)
		{
			cloudManager = UnityObjectHelper.FindObjectByType<CloudManagerGame1> () ;
		}
		
		Vector3 currentPosition = transform.localPosition ;
		
		float appearPositionX = cloudManager.GetCloudAppearPosition().localPosition.x ;
		
		Vector3 targetPosition = currentPosition.ModifyX( appearPositionX ) ;

		transform.localPosition = targetPosition ;

	}
}
