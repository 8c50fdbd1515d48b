/*
 * Drags a rigidbody toward the pointer's world position on each physics step while a drag is
 * active, keeping the offset at which it was grabbed. It reports OnDragStart, OnDrag and OnDragEnd
 * to registered listener objects and to its own GameObject. With lockOnRelease set, the body is
 * non-kinematic only while dragged.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class CustomPhysicDrag : MonoBehaviour
{
  private bool dragging;
  private Vector3 offset;
  private List<GameObject> listeners;
  
  public bool lockOnRelease;
  public bool velocityDrag;
  public bool useOffset = true;
  public float maxPower = 3;

  void Awake ()
  {
    listeners = new List<GameObject> ();
  }
	
  // Use this for initialization
  void Start ()
  {
	
  }
	
  void FixedUpdate ()
  {
    if (dragging)
    {
      Vector3 dest = Camera.mainCamera.ScreenToWorldPoint (Input.mousePosition) + offset;
      dest.z = 0;
      
      Vector3 current = transform.position;
      current.z = 0;
      
      Vector3 force = dest - current;
      // Dividing by the step length turns the remaining distance into a speed, which is then
      // capped at maxPower; for example, 0.5 units with a 0.02 s step asks for 25 units/s, clamped
      // to 3, so MovePosition advances 0.06 units that step.
      force *= 1 / Time.fixedDeltaTime;
      
      float mag = force.magnitude;
      
      force.Normalize ();
      force *= Mathf.Min (mag, maxPower);
      
      if (velocityDrag)
      {
        rigidbody.velocity = force;
      } else
      {
        rigidbody.MovePosition (rigidbody.position + (force * Time.fixedDeltaTime));
      }
      
      Dispatch ("OnDrag");
    }
  }

  void OnEnable ()
  {
    dragging = false;
  }

  void OnTouch (UnityInputDetectorTouch touch)
  {
    if (enabled)
    {
      StartDragging ();
    }
  }

  /// <summary>
  /// Releasing ends the drag and, with lockOnRelease, makes the body kinematic even when no drag
  /// was running; OnDragEnd goes out only if one was.
  /// </summary>
  void OnTouchReleaseAnywhere (UnityInputDetectorTouch touch )
  {
    if (dragging)
    {
      Dispatch ("OnDragEnd");
    }
    
    dragging = false;
    
    if (lockOnRelease)
    {
      rigidbody.isKinematic = true;
    }
  }

  public void StartDragging ()
  {
    Vector3 mousePosition = Camera.mainCamera.ScreenToWorldPoint (Input.mousePosition); 
    
    mousePosition.z = transform.position.z;
    offset = transform.position - mousePosition;
    
    dragging = true;
    if (lockOnRelease)
    {
      rigidbody.isKinematic = false;
    }

    Dispatch ("OnDragStart");
  }

  public void StopDragging ()
  {
    if (dragging)
    {
      if (lockOnRelease)
      {
        rigidbody.isKinematic = true;
      }
      dragging = false;
      
      Dispatch ("OnDragEnd");
    }
  }

  public void AddEventListener (GameObject go)
  {
    listeners.Add (go);
  }
	
  public void RemoveEventListener (GameObject go)
  {
    listeners.Remove (go);
  }

  void Dispatch (string message)
  {
    // Walking backward lets destroyed listeners, which test false, be removed without skipping the
    // entry after them.
    for (int i = listeners.Count - 1; i >= 0; --i)
    {
      GameObject g = listeners [i];
      if (g)
      {
        g.SendMessage (message, this, SendMessageOptions.DontRequireReceiver);
      } else
      {
        listeners.RemoveAt (i);
      }
    }
    gameObject.SendMessage (message, this, SendMessageOptions.DontRequireReceiver);
  }

}
