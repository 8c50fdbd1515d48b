/*
 * Pulls a rigidbody toward the pointer in FixedUpdate, limiting its speed to maxPower. With
 * lockOnRelease set, the body is kinematic except while dragged. Drag start, each move and drag
 * end are sent to registered listeners and then to this object, as in the plain drag component.
 */
using UnityEngine;
using System.Collections.Generic;


//Required components: the input detector, so OnTouch gets called
[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class PhysicDrag : MonoBehaviour
{
	bool dragging;

	Vector3 offset;
	
	List<GameObject> listeners;

	public bool lockOnRelease;

	public bool useOffset = true;

	public float maxPower = 3f;

	void Awake()
	{
		listeners = new List<GameObject>();
	}
	
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void FixedUpdate()
	{
		if (dragging)
		{
			//Get the target position
			Vector3 pos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition) + offset;
			// Both points are flattened to z 0, so the step toPos has no z and the body keeps its
			// depth.
			pos.z = 0f;


			Vector3 currPos = transform.position;
			currPos.z = 0f;

			Vector3 toPos = pos - currPos;

			toPos *= 1f / Time.fixedDeltaTime;

			float mag = toPos.magnitude;

			toPos.Normalize();

			toPos *= Mathf.Min(mag, maxPower);

			rigidbody.MovePosition(rigidbody.position + toPos * Time.fixedDeltaTime);
			
			Dispatch("OnDrag");
		}
	}

	void OnEnable()
	{
		// Clears dragging without sending OnDragEnd.
		dragging = false;
	}

	void OnTouch(UnityInputDetectorTouch touch)
	{
		if (enabled == false)
		{
			return;
		}
		StartDragging();
	}

	
	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		// OnDragEnd is sent only if a drag was running, but lockOnRelease re-locks the body on any
		// release.
		if (dragging) {
			Dispatch("OnDragEnd");
		}
		dragging = false;
		if (lockOnRelease)
		{
			rigidbody.isKinematic = true;
		}
	}

	
	public void StartDragging()
	{
		Vector3 pos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		pos.z = transform.position.z;
		offset = transform.position - pos;
		dragging = true;

		if (lockOnRelease)
		{
			// Unlocks the body so physics can move it while it is dragged.
			rigidbody.isKinematic = false;
		}
		Dispatch("OnDragStart");
	}
	
	public void StopDragging()
	{
		if (dragging)
		{
			if (lockOnRelease)
			{
				rigidbody.isKinematic = true;
			}
			dragging = false;
			Dispatch("OnDragEnd");
		}
	}



	public void AddEventListener(GameObject go)
	{
		listeners.Add(go);
	}
	
	
	public void RemoveEventListener(GameObject go)
	{
		listeners.Remove(go);
	}
	
	
	private void Dispatch(string message)
	{
		// Iterates backwards so destroyed listeners can be removed mid-loop without skipping one.
		for (int i = listeners.Count - 1; i >= 0; i--)
		{
			GameObject go = listeners[i];
			if (go)
			{
				go.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				listeners.RemoveAt(i);
			}
		}
		
		gameObject.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
	}
}
