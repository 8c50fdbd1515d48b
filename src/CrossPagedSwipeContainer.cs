/*
 * Turns one-finger drags on this object's box collider into paging of a child named
 * "contentcontainer", whose collider is a strip of frame-sized pages along one axis. A touch on
 * the frame enters WaitingForDrag, and Update promotes it to Dragging once the finger has
 * travelled far enough along the axis. On release the content either flicks one page or snaps to
 * the nearest page through an iTween roll, and the roll's completion returns the state to
 * InActive. Pages are counted from the content's lower or left edge, and a page is the frame's
 * size on that axis. Listeners get SwipeStarted, SwipeEnded and OnSwipeCancel through
 * DispatchMessage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CrossPagedSwipeContainer : DispatchingMonoBehaviour
{
	/// <summary>
	/// InActive is at rest, WaitingForDrag follows a touch on the frame, Dragging moves the content
	/// with the finger, and RollingOut lasts while a roll tween runs.
	/// </summary>
	private enum State
	{
		InActive,
		Dragging,
		RollingOut,
		WaitingForDrag
	}
	
	private CrossPagedSwipeContainer.State state = CrossPagedSwipeContainer.State.InActive;
	
	private GameObject container;
	
	/// <summary>
	/// Offset from the world touch point to the content's position, fixed at touch time so the
	/// content keeps the same point under the finger.
	/// </summary>
	private Vector3 dragOffset;
	
	/// <summary>
	/// Last touch point plus dragOffset, which is where the content would be if it followed the
	/// finger exactly; each frame's delta is measured against it.
	/// </summary>
	private Vector3 lastWorldMouse;
	
	/// <summary>
	/// Screen point of this object, kept so perspective cameras unproject touches at this object's
	/// depth.
	/// </summary>
	private Vector3 screen;
	
	[SerializeField]
	private Camera cameraToUse;
	
	[SerializeField]
	private bool fitHorizontallyToCamera;
	
	/// <summary>
	/// Fraction of the frame's size along the paging axis that the finger must travel before the
	/// drag direction is judged; 0.05 of a frame 10 high is 0.5.
	/// </summary>
	public float distanceBeforeDrag = 0.05f;
	
	public float deceleration = 1.5f;
	
	public bool isVertical = true;
	
	public AudioSource swipePageSound;
	
	public AudioSource itemSelectSound;
	
	private bool allowFlick = true;
	
	private Vector3 lastMovement;
	
	/// <summary>
	/// Share of the finger's motion that the content keeps past an edge while dragging.
	/// </summary>
	public float endZoneSpeedPerc = 0.25f;
	
	/// <summary>
	/// Longest time in seconds from touch to release that still counts as a flick of one page.
	/// </summary>
	public float maxFlickTime = 0.75f;
	
	private float draggedDistance;
	
	private float dragStartTime;
	
	/// <summary>
	/// Page index as of the last touch or settle; flicks move relative to it.
	/// </summary>
	private int currentPage;
	
	public CrossPagedSwipeContainer()
	{
	}

	/// <summary>
	/// Fitting runs before RollOut because RollOut snaps using the frame and content collider
	/// bounds that fitting may change.
	/// </summary>
	private void Start()
	{
		this.container = this.transform.Find("contentcontainer").gameObject;
		this.FitToCamera();
		this.RollOut();
	}
	
	/// <summary>
	/// Falls back to the main camera only for callers; the rest of this class reads cameraToUse
	/// directly.
	/// </summary>
	public Camera GetCameraToUse()
	{
		return (!(this.cameraToUse != null)) ? Camera.mainCamera : this.cameraToUse;
	}
	
	/// <summary>
	/// Acts only with the flag set, an assigned camera and an orthographic projection: the frame
	/// collider is stretched to the view width and the content collider widened to a whole number
	/// of frames.
	/// </summary>
	private void FitToCamera()
	{
		if (!this.fitHorizontallyToCamera)
		{
			return;
		}
		if (this.cameraToUse == null)
		{
			return;
		}
		if (!this.cameraToUse.isOrthoGraphic)
		{
			Debug.Log("3D cameras are not supported for fitting yet");
		}
		else
		{
			// Viewport x values 0 and 1 give the world x of the view's left and right edges.
			float leftX = this.cameraToUse.ViewportToWorldPoint(Vector3.zero).x;
			float rightX = this.cameraToUse.ViewportToWorldPoint(Vector3.one).x;
			BoxCollider frameCollider = this.collider as BoxCollider;
			frameCollider.center = Vector3Helper.ModifyX(frameCollider.center, (rightX + leftX) / 2f - this.transform.position.x);
			frameCollider.extents = Vector3Helper.ModifyX(frameCollider.extents, (rightX - leftX) / 2f);
			BoxCollider contentCollider = this.container.collider as BoxCollider;
			// size is twice the extents just set, so this uses the new frame width: content 25
			// wide in a frame 10 wide becomes 3 × 10 + 1E-05, just above a whole number of frames
			// for the truncating page count in RollToPage.
			float contentWidth = Mathf.Ceil(contentCollider.size.x / frameCollider.size.x) * frameCollider.size.x + 1E-05f;
			// Equals the content's current left edge plus half the new width, so the left edge
			// stays put and the collider grows to the right.
			float contentCenterX = (contentCollider.bounds.min.x + contentCollider.bounds.min.x + contentWidth) / 2f;
			contentCollider.center = Vector3Helper.ModifyX(contentCollider.center, contentCenterX - contentCollider.transform.position.x);
			contentCollider.extents = Vector3Helper.ModifyX(contentCollider.extents, contentWidth / 2f);
		}
	}
	
	/// <summary>
	/// Orders by descending depth, so the camera drawn on top is tested first.
	/// </summary>
	private int SortCamera(Camera a, Camera b)
	{
		int result;
		if (a.depth > b.depth)
		{
			result = -1;
		}
		else if (a.depth == b.depth)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}
	
	/// <summary>
	/// A touch anywhere on screen arms a drag only when a ray from some camera hits this object's
	/// own collider.
	/// </summary>
	private void OnTouchAnywhere(UnityInputDetectorTouch touch)
	{
		// Only the first finger drives the container.
		if (touch.fingerId > 0)
		{
			return;
		}
		bool hitFound = false;
		List<Camera> cameras = UnityObjectHelper.FindObjectsByTypeAsList<Camera>();
		cameras.Sort(this.SortCamera);
		bool skipDisabled = true;
		// Once a camera has hit this object it is stored below, so later touches test only that
		// camera, even when it is disabled.
		if (this.cameraToUse != null)
		{
			cameras.Clear();
			cameras.Add(this.cameraToUse);
			skipDisabled = false;
		}
		foreach (Camera cam in cameras)
		{
			if (!cam.enabled && skipDisabled)
			{
				continue;
			}
			Ray ray;
			if (cam.orthographic)
			{
				ray = cam.ScreenPointToRay(touch.position);
			}
			else
			{
				this.screen = cam.WorldToScreenPoint(this.transform.position);
				ray = cam.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, this.screen.z));
			}
			RaycastHit[] hits = Physics.RaycastAll(ray);
			foreach (RaycastHit hit in hits)
			{
				if (hit.transform == this.transform)
				{
					this.cameraToUse = cam;
					hitFound = true;
					break;
				}
			}
			if (hitFound)
			{
				break;
			}
		}
		if (hitFound)
		{
			// A touch during a roll or a drag settles the previous gesture first: out-of-bounds
			// content rolls back, otherwise the page is recomputed and the state reset.
			if (this.state != CrossPagedSwipeContainer.State.InActive)
			{
				this.StopSwiping(false);
			}
			// A point just inside the frame's lower-left corner; its rounded page within the
			// content is the page currently shown.
			Vector3 position = base.collider.bounds.min + new Vector3(0.01f, 0.01f, 0f);
			this.currentPage = this.GetPageForContainerItem(position, true);
			// Halts any running roll so the drag starts from the content's present position.
			iTween.Stop(this.container.gameObject);
			Vector3 worldMouse = this.GetWorldMouse();
			// worldMouse + dragOffset equals the content's position now, so lastWorldMouse starts
			// with zero delta.
			this.dragOffset = this.container.transform.position - worldMouse;
			this.draggedDistance = 0f;
			this.lastWorldMouse = worldMouse + this.dragOffset;
			// The flick timer starts at the touch, so time spent in WaitingForDrag counts against
			// maxFlickTime.
			this.dragStartTime = Time.realtimeSinceStartup;
			Debug.Log("touched " + this.state);
			this.state = CrossPagedSwipeContainer.State.WaitingForDrag;
		}
	}
	
	private void Update()
	{
		switch (this.state)
		{
		case CrossPagedSwipeContainer.State.InActive:
			break;
		case CrossPagedSwipeContainer.State.WaitingForDrag:
		{
			Vector3 worldMouse = this.GetWorldMouse();
			Vector3 delta = worldMouse + this.dragOffset - this.lastWorldMouse;
			// The path length is summed, not the straight-line distance from the touch point.
			this.draggedDistance += delta.magnitude;
			this.lastWorldMouse = worldMouse + this.dragOffset;
			float minDragDistance = 0f;
			if (this.isVertical)
			{
				minDragDistance = this.distanceBeforeDrag * base.collider.bounds.size.y;
			}
			else
			{
				minDragDistance = this.distanceBeforeDrag * base.collider.bounds.size.x;
			}
			Debug.Log("draggedDistance:" + this.draggedDistance + ",minDragDistance:" + minDragDistance);
			// Only this frame's delta decides the direction: within 20 degrees of the paging axis
			// it becomes a drag; otherwise the content rolls back and the gesture is cancelled,
			// leaving RollingOut so the later release is ignored.
			if (this.draggedDistance >= minDragDistance)
			{
				if (this.isVertical)
				{
					Vector3 direction = delta;
					// axis is delta projected onto y, so the angle is how far the motion leans off
					// vertical; delta (0.1, 1) gives about 5.7 degrees.
					Vector3 axis = new Vector3(0f, delta.y, 0f);
					direction.Normalize();
					axis.Normalize();
					if (Vector3.Angle(direction, axis) < 20f)
					{
						this.state = CrossPagedSwipeContainer.State.Dragging;
						base.DispatchMessage("SwipeStarted", new object[]
						{
							this
						});
					}
					else
					{
						this.StopSwiping(true);
						base.DispatchMessage("OnSwipeCancel", new object[]
						{
							this
						});
					}
				}
				else
				{
					Vector3 direction = delta;
					Vector3 axis = new Vector3(delta.x, 0f, 0f);
					direction.Normalize();
					axis.Normalize();
					float angle = Vector3.Angle(direction, axis);
					if (angle < 20f)
					{
						this.state = CrossPagedSwipeContainer.State.Dragging;
						base.DispatchMessage("SwipeStarted", new object[]
						{
							this
						});
					}
					else
					{
						this.StopSwiping(true);
						base.DispatchMessage("OnSwipeCancel", new object[]
						{
							this
						});
					}
					Debug.Log("angle:" + angle);
				}
			}
			break;
		}
		case CrossPagedSwipeContainer.State.Dragging:
		{
			Vector3 worldMouse = this.GetWorldMouse();
			Vector3 delta = worldMouse + this.dragOffset - this.lastWorldMouse;
			// Only the axis component of the motion is applied; the cross-axis part is dropped.
			if (this.isVertical)
			{
				this.container.transform.position += new Vector3(0f, delta.y, 0f);
			}
			else
			{
				this.container.transform.position += new Vector3(delta.x, 0f, 0f);
			}
			// A still frame keeps the previous lastMovement, so a pause before release still
			// flicks the way the finger last moved.
			if (delta.magnitude > 0f)
			{
				this.lastMovement = delta;
				this.draggedDistance += delta.magnitude;
			}
			float correction = 0f;
			if (this.IsOutOfBounds(out correction))
			{
				// With endZoneSpeedPerc above zero, the step just made is cut back to that share of
				// it. With zero, the content is clamped back inside the frame.
				if (this.endZoneSpeedPerc > 0f)
				{
					// Undoing 1 - endZoneSpeedPerc of the step keeps the rest: at 0.25, a 0.4 step
					// past the edge moves the content 0.1.
					this.container.transform.position -= ((!this.isVertical) ? new Vector3(delta.x, 0f, 0f) : new Vector3(0f, delta.y, 0f)) * (1f - this.endZoneSpeedPerc);
				}
				else if (this.isVertical)
				{
					this.container.transform.position += new Vector3(0f, correction, 0f);
				}
				else
				{
					this.container.transform.position += new Vector3(correction, 0f, 0f);
				}
			}
			// The full finger position is stored even when the step was reduced, so the part held
			// back is not reapplied on the next frame.
			this.lastWorldMouse = worldMouse + this.dragOffset;
			break;
		}
		}
	}
	
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		if (touch.fingerId > 0)
		{
			return;
		}
		switch (this.state)
		{
		case CrossPagedSwipeContainer.State.InActive:
		case CrossPagedSwipeContainer.State.RollingOut:
			break;
		case CrossPagedSwipeContainer.State.Dragging:
		{
			// elapsed runs from the touch, not from when dragging began.
			float elapsed = Time.realtimeSinceStartup - this.dragStartTime;
			if (this.allowFlick && elapsed <= this.maxFlickTime)
			{
				int targetPage = 0;
				if (this.isVertical)
				{
					// Pages count from the content's lower edge, so as a leftward (negative x) move,
					// a downward move goes forward a page and an upward one back.
					targetPage = ((this.lastMovement.y <= 0f) ? (this.currentPage + 1) : (this.currentPage - 1));
				}
				else
				{
					Debug.Log(string.Concat(new object[]
					{
						"flick ",
						this.currentPage,
						" ",
						this.lastMovement.x
					}));
					// Leftward or zero horizontal movement goes to the next page, rightward
					// movement to the previous one.
					targetPage = ((this.lastMovement.x <= 0f) ? (this.currentPage + 1) : (this.currentPage - 1));
				}
				if (this.swipePageSound != null)
				{
					this.swipePageSound.Play();
				}
				// RollToPage clamps the target, so a flick past either end rolls back to the first
				// or last page.
				this.RollToPage(targetPage, false);
			}
			else
			{
				if (this.swipePageSound != null)
				{
					this.swipePageSound.Play();
				}
				// A slow drag snaps to whichever page is nearest the frame's corner.
				this.RollOut();
			}
			base.DispatchMessage("SwipeEnded", new object[]
			{
				this
			});
			break;
		}
		case CrossPagedSwipeContainer.State.WaitingForDrag:
			// A touch released before any drag was judged still rolls the content to the nearest
			// page.
			this.RollOut();
			base.DispatchMessage("OnSwipeCancel", new object[]
			{
				this
			});
			break;
		}
	}
	
	/// <summary>
	/// Snaps to the rounded page under the frame's lower-left corner.
	/// </summary>
	private void RollOut()
	{
		Vector3 position = base.collider.bounds.min + new Vector3(0.01f, 0.01f, 0f);
		this.currentPage = this.GetPageForContainerItem(position, true);
		this.RollToPage(this.currentPage, false);
	}
	
	/// <summary>
	/// Moves the content along the axis so page targetPage lines up with the frame, keeping the
	/// target within the pages that fit whole in the content; immediate places it at once and
	/// settles without a tween.
	/// </summary>
	public void RollToPage(int targetPage, bool immediate)
	{
		Bounds ownBounds = base.collider.bounds;
		Bounds contentBounds = this.container.collider.bounds;
		float pageSize;
		float offset;
		int pageCount;
		if (this.isVertical)
		{
			offset = contentBounds.min.y - ownBounds.min.y;
			pageSize = ownBounds.size.y;
			// Counts whole pages only: content 30 high in a frame 10 high gives 3, content 25 high
			// gives 2.
			pageCount = (int)(contentBounds.size.y / pageSize);
		}
		else
		{
			offset = contentBounds.min.x - ownBounds.min.x;
			pageSize = ownBounds.size.x;
			pageCount = (int)(contentBounds.size.x / pageSize);
		}
		targetPage = Mathf.Max(0, targetPage);
		targetPage = Mathf.Min(pageCount - 1, targetPage);
		// Page k sits in the frame when the content's edge lies k page sizes before the frame's
		// edge: with frame min 0, page size 10, content min -5 and page 2, the target is -20 and
		// the shift -15.
		float targetOffset = -targetPage * pageSize;
		float shift = targetOffset - offset;
		Vector3 movement = (!this.isVertical) ? new Vector3(shift, 0f, 0f) : new Vector3(0f, shift, 0f);
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.time = 0.5f;
		tweenParams.easeType = iTween.EaseType.easeOutCubic;
		tweenParams.position = this.container.transform.position + movement;
		// Converted into this object's space for the local-position tween.
		tweenParams.position = base.transform.InverseTransformPoint(tweenParams.position);
		tweenParams.isLocal = true;
		// iTween calls OnRollOutComplete on this object when the tween ends, which resets the
		// state to InActive.
		tweenParams.onComplete = "OnRollOutComplete";
		tweenParams.onCompleteTarget = base.gameObject;
		if (!immediate)
		{
			iTween.MoveTo(this.container.gameObject, tweenParams.ToHash());
			this.state = CrossPagedSwipeContainer.State.RollingOut;
		}
		else
		{
			// The target is local to this object, the content's parent.
			this.container.transform.localPosition = tweenParams.position;
			this.OnRollOutComplete();
		}
	}
	
	/// <summary>
	/// Truncates rather than rounds: once aligned, the corner point lies just past a page start, so
	/// 2.001 gives 2.
	/// </summary>
	private void OnRollOutComplete()
	{
		Vector3 position = base.collider.bounds.min + new Vector3(0.01f, 0.01f, 0f);
		this.currentPage = this.GetPageForContainerItem(position, false);
		this.state = CrossPagedSwipeContainer.State.InActive;
	}
	
	/// <summary>
	/// False while waiting for the drag threshold or while rolling.
	/// </summary>
	public bool IsSwiping()
	{
		return this.state == CrossPagedSwipeContainer.State.Dragging;
	}
	
	/// <summary>
	/// With doRollOut false, content inside the frame is left where it is and only the page and
	/// state are reset.
	/// </summary>
	private void StopSwiping(bool doRollOut)
	{
		if (doRollOut)
		{
			this.RollOut();
		}
		else if (this.IsOutOfBounds())
		{
			this.RollOut();
		}
		else
		{
			this.OnRollOutComplete();
		}
	}
	
	/// <summary>
	/// Outside the editor the first touch is read, in the editor the mouse; perspective cameras
	/// unproject at this object's screen depth.
	/// </summary>
	private Vector3 GetWorldMouse()
	{
		Vector3 worldMouse = default(Vector3);
		Vector3 screenPosition = (!Application.isEditor) ? (Vector3)Input.touches[0].position : Input.mousePosition;
		if (this.cameraToUse.isOrthoGraphic)
		{
			worldMouse = this.cameraToUse.ScreenToWorldPoint(screenPosition);
		}
		else
		{
			this.screen = this.cameraToUse.WorldToScreenPoint(this.transform.position);
			worldMouse = this.cameraToUse.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, this.screen.z));
		}
		// z is pinned to the content's depth so deltas stay in the content's plane and their
		// lengths count only x and y.
		worldMouse.z = this.container.transform.position.z;
		return worldMouse;
	}
	
	/// <summary>
	/// Gives the page index of a world point, in frame-sized steps from the content's lower or left
	/// edge; round picks the nearest page, otherwise the fraction is truncated.
	/// </summary>
	public int GetPageForContainerItem(Vector3 worldPosition, bool round)
	{
		float pageSize = 0f;
		Bounds contentBounds = this.container.collider.bounds;
		float page;
		if (this.isVertical)
		{
			pageSize = base.collider.bounds.size.y;
			// Frame height 10, content min -20 and point y 0.01 give 2.001.
			page = (worldPosition.y - contentBounds.min.y) / pageSize;
		}
		else
		{
			pageSize = base.collider.bounds.size.x;
			page = (worldPosition.x - contentBounds.min.x) / pageSize;
		}
		int result = (!round) ? ((int)page) : Mathf.RoundToInt(page);
		return result;
	}
	
	private bool IsOutOfBounds()
	{
		float correction = 0f;
		return this.IsOutOfBounds(out correction);
	}
	
	/// <summary>
	/// Checks the lower or left edge first: if the content starts inside the frame there,
	/// correction moves it back (content min 1 over frame min 0 gives -1). Otherwise it checks
	/// whether the far edge has pulled inside; correction is 0 when the content covers the frame.
	/// </summary>
	private bool IsOutOfBounds(out float correction)
	{
		Bounds ownBounds = base.collider.bounds;
		Bounds contentBounds = this.container.collider.bounds;
		bool result = false;
		if (this.isVertical)
		{
			if (contentBounds.min.y > ownBounds.min.y)
			{
				result = true;
				correction = ownBounds.min.y - contentBounds.min.y;
			}
			else if (contentBounds.max.y < ownBounds.max.y)
			{
				result = true;
				correction = ownBounds.max.y - contentBounds.max.y;
			}
			else
			{
				correction = 0f;
			}
		}
		else if (contentBounds.min.x > ownBounds.min.x)
		{
			result = true;
			correction = ownBounds.min.x - contentBounds.min.x;
		}
		else if (contentBounds.max.x < ownBounds.max.x)
		{
			result = true;
			correction = ownBounds.max.x - contentBounds.max.x;
		}
		else
		{
			correction = 0f;
		}
		return result;
	}
	
	public int GetCurrentPage()
	{
		return this.currentPage;
	}
}
