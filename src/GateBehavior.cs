/*
 * Drives one airport gate: two door sprites that slide apart and back over 0.2 s, a smoke tube
 * that can be shown, hidden or faded, an airplane child whose renderers can be toggled or sent
 * away, and a text mesh showing the gate's value. Every child is found by name in Start, so no
 * other method may run before Start.
 */
using UnityEngine;
using System.Collections.Generic ;

public class GateBehavior : MonoBehaviour
{

	public float id ;
	private AudioSource doorOpenorCloseSound;
	Transform leftDoor ;
	Transform rightDoor ;
	public float  openingAmplitude ;

	Transform tube ; // the smoke that above the gate door

	tk2dTextMesh gateValueSprite ;

	private string gateValue ;

	AirplaneToTakeOff airplane ; // airplane component
	
	void Start ()
	{
		leftDoor = transform.Find("leftDoorSprite") ;
		rightDoor = transform.Find("rightDoorSprite") ;
		tube = transform.Find("tubeSprite")  ;
		gateValueSprite = GetComponentInChildren<tk2dTextMesh> () ;
		airplane = transform.GetComponentInChildren<AirplaneToTakeOff> () ;
		this.doorOpenorCloseSound = transform.Find("OpenOrCloseSound").audio;

	}
	
	void Update ()
	{
		
	}

	public void HideTube()
	{
		tube.renderer.enabled = false ;
	}

	public void DisplayTube()
	{
		tube.renderer.enabled = true ;
	}
	
	public void FadeTube()
	{
		iTweenParams param = new iTweenParams() ;

		// Fades only the alpha to 0 over 0.3 s. DisplayTube toggles the renderer and does not
		// restore the alpha.
		iTween.ColorTo( tube.gameObject  , new Color (1,1,1,0) , 0.3f ) ; // fade out in 0.3  sec

	}

	public void HidePlane()
	{
		// Covers the renderers of the airplane and all of its nested children.
		List<Renderer> rendList = new List<Renderer> (airplane.GetComponentsInChildren<Renderer> () );

		rendList.ForEach (  delegate(Renderer rend)  { rend.enabled = false ; } );
	}

	public void DisplayPlane()
	{
		List<Renderer> rendList = new List<Renderer> (airplane.GetComponentsInChildren<Renderer> () );
		
		rendList.ForEach (  delegate(Renderer rend)  { rend.enabled = true ; } );

	}

	public void MakePlaneLeave()
	{
		airplane.Leave();
	}

	/// <summary>
	/// The stored value is what Bubble later reads through GetGateValue.
	/// </summary>
	public void SetGateValue( string s)
	{
		gateValue = s ;
		gateValueSprite.text = gateValue ;
		gateValueSprite.Commit() ;


	}

	public string GetGateValue()
	{
		return gateValue;
	}

	#region open and close actions
	//Both left and right door will move to open or close
	public void OpenDoor()
	{		
		this.PlayOpenOrCloseSound();

		this.OpenLeftDoor();
		this.OpenRightDoor();
	}

	public void OpenLeftDoor()
	{
		print("left door opened");

		// Door moves are relative to the current position, so opening and closing must alternate.
		// For a left door at x 0 with an amplitude of 0.5, opening gives -0.5 and closing returns
		// it to 0; a second open would give -1.0.
		float originalX = leftDoor.localPosition.x ;
		
		Vector3 openedPosition = leftDoor.localPosition.ModifyX( originalX -openingAmplitude );
		
		iTweenParams param = new iTweenParams() ;
		param.position = openedPosition ;
		param.time = 0.2f  ;
		param.isLocal = true ;
		param.easeType = iTween.EaseType.linear ;
		
		iTween.MoveTo(leftDoor.gameObject , param.ToHash()) ;
	}

	public void OpenRightDoor()
	{
		print("right door opened");

		float originalX = rightDoor.localPosition.x ;

		Vector3 openedPosition = rightDoor.localPosition.ModifyX( originalX + openingAmplitude ) ;
		
		iTweenParams param = new iTweenParams() ;
		param.position = openedPosition ;
		param.time = 0.2f  ;		
		param.isLocal = true ;
		param.easeType = iTween.EaseType.linear ;
		param.onComplete = "OnDoorIsOpen" ;
		param.onCompleteTarget = rightDoor.gameObject ;
		
		iTween.MoveTo(rightDoor.gameObject , param.ToHash()) ;
		
	}

	public void CloseDoor()
	{		
		this.PlayOpenOrCloseSound();

		this.CloseLeftDoor();
		this.CloseRightDoor();
	}

	public void CloseLeftDoor()
	{
		float originalX = leftDoor.localPosition.x ;
		
		// Closing reverses the opening offsets: the left door moves right and the right door moves
		// left.
		Vector3 closedPosition = leftDoor.localPosition.ModifyX( originalX + openingAmplitude );
		
		iTweenParams param = new iTweenParams() ;
		param.position = closedPosition ;
		param.time = 0.2f  ;
		param.isLocal = true ;
		param.easeType = iTween.EaseType.linear ;
		
		iTween.MoveTo(leftDoor.gameObject , param.ToHash()) ;
	}

	public void CloseRightDoor()
	{
		float originalX = rightDoor.localPosition.x ;
		
		Vector3 closedPosition = rightDoor.localPosition.ModifyX( originalX - openingAmplitude ) ;
		
		iTweenParams param = new iTweenParams() ;
		param.position = closedPosition ;
		param.time = 0.2f  ;		
		param.isLocal = true ;
		param.easeType = iTween.EaseType.linear ;
		param.onComplete = "OnDoorIsOpen" ;
		param.onCompleteTarget = leftDoor.gameObject ;
		
		iTween.MoveTo(rightDoor.gameObject , param.ToHash()) ;
		
	}
	#endregion open and close actions

	private void OnDoorIsOpen()
	{
	}


	private void PlayOpenOrCloseSound()
	{
		// The sound is started only when idle, so a close that quickly follows an open does not
		// restart it.
		if(!this.doorOpenorCloseSound.isPlaying)
		this.doorOpenorCloseSound.Play();
	}

}
