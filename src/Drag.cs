/*
 * Makes this object follow the pointer while it is held. OnTouch starts a drag, and a release
 * anywhere ends it. Each Update while dragging converts the mouse position to world space, adds
 * the grab offset, optionally clamps the result to the visible viewport and keeps the object's own
 * depth. Drag start, each move and drag end are sent to registered listener objects and then to
 * this object.
 */
using UnityEngine;
using System.Collections.Generic;


//Required components: the input detector, so OnTouch gets called
[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class Drag : MonoBehaviour
{
	bool dragging;

	Vector3 offset;

	List<GameObject> listeners;

	public bool useOffset = true;

	public bool offscreenPrevention = true;

	void Awake()
	{
		listeners = new List<GameObject>();
	}
	

	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		if (dragging)
		{
			
			Vector3 pos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			pos.z = 0f;
			
			Vector3 newPos = transform.position;
			newPos.x = pos.x;
			newPos.y = pos.y;

			if (useOffset)
			{
				// The offset from StartDragging keeps the grabbed point under the pointer. For
				// example, with the object at (2,1) pressed at (1.5,1), the offset is (0.5,0), so
				// a pointer at (3,0) puts it at (3.5,0).
				newPos += offset;
			}

			if (offscreenPrevention)
			{
				Vector3 vpt = Camera.mainCamera.WorldToViewportPoint(newPos);
				// Viewport x and y of 0..1 span the screen, so a value of 1.2 becomes 1 and the
				// pivot stays visible.
				vpt.x = Mathf.Clamp(vpt.x, 0f, 1f);
				vpt.y = Mathf.Clamp(vpt.y, 0f, 1f);

				newPos = Camera.mainCamera.ViewportToWorldPoint(vpt);
			}

			// Restores the original z so dragging never changes depth.
			newPos.z = transform.position.z;
			transform.position = newPos;

			Dispatch("OnDrag");
		}
	}
	

	void OnEnable()
	{
		// StopDragging only acts if a drag was running, so enabling sends OnDragEnd only to end a
		// drag left open.
		StopDragging();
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
		StopDragging();
	}
	
	public void StartDragging()
	{
		Vector3 pos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		pos.z = transform.position.z;
		offset = transform.position - pos;
		dragging = true;
		
		Dispatch("OnDragStart");
	}
	
	public void StopDragging()
	{
		// The guard stops repeated releases from sending OnDragEnd twice.
		if (dragging)
		{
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
		// Walks backwards so RemoveAt can prune destroyed listeners without skipping the next
		// entry.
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
