/*
 * Base for buttons pinned a set distance from the left edge of their own "ButtonCamera". In Awake,
 * the "Button" child is moved so its collider sits offset times its half-width in from that edge.
 * In Start, touches are routed here, and on release the subclass's ButtonAction runs unless the
 * button is locked or a load is in progress.
 */
using UnityEngine;

public abstract class PositionedButton : DispatchingMonoBehaviour {
	
	protected Transform buttonTransform;
	private Collider buttonCollider;
	private Camera buttonCamera;
	abstract protected void ButtonAction();
	
	public float horizontalOffset = 1.1f;
	
	bool isLocked = false;
	
	protected virtual void Awake() {
		buttonTransform = transform.Find("Button");
		buttonCollider = buttonTransform.collider;
		
		buttonCamera = transform.Find("ButtonCamera").camera;
		SelfPositionButtonHorizontally();
	}
	
	protected virtual void Start() {
		// detect touch
		GetComponentInChildren<UnityInputDetectorBehaviour>().addExternalListener( gameObject );
	}
	
	void SelfPositionButtonHorizontally() {
		PositionButtonHorizontally( horizontalOffset );
	}
	
	public void ForcePositionButtonHorizontally( float offset )
	{
		PositionButtonHorizontally( offset );
	}
	
	void PositionButtonHorizontally(float offset) {
		// The offset multiplies the half-width, so the default 1.1 leaves a small gap beyond the
		// button's edge.
		float buttonWidth = offset * buttonCollider.bounds.extents.x;
		float cameraOffset = CalculateButtonCameraOffset() - buttonWidth;
		
		// Placing the button at minus the camera half-width plus buttonWidth puts it that distance
		// right of the left edge; with a half-width of 5 and buttonWidth 1.1, x becomes -3.9.
		Vector3 buttonPosition = buttonTransform.localPosition.ModifyX( -cameraOffset );
		buttonTransform.localPosition = buttonPosition;
	}
	
	private float CalculateButtonCameraOffset () {
		// The X distance from the camera centre to its lower-left corner is the half-width of the
		// visible area in world units.
		Vector3 worldLowerLeftCameraCorner = buttonCamera.ViewportToWorldPoint( new Vector3( 0, 0, buttonCamera.transform.position.z ) ); 
		Vector3 vectorDistance = buttonCamera.transform.position - worldLowerLeftCameraCorner;
		return vectorDistance.x;
	}
	
	void OnTouchAndRelease(UnityInputDetectorTouch touch) {
		
		// Touches made while loading are dropped, not queued.
		if( ! isLocked && ! Loader.IsLoading() )
		{
			ButtonAction();
		}
	}
	
	public void LockButton()
	{
		isLocked = true;
	}
	
	public void UnlockButton()
	{
		isLocked = false;
	}
}
