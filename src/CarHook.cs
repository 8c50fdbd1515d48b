/*
 * Latches the first time another CarHook enters this trigger, then turns off its own collider so
 * no further contacts register and dispatches OnCarHookAttached with itself; the HookPoint child
 * is exposed for attaching.
 */
using UnityEngine;

public class CarHook : DispatchingMonoBehaviour
{
  private bool isAttached;
  private Transform hookPoint;

  // Use this for initialization
  void Start ()
  {
    hookPoint = transform.FindChild ("HookPoint");
  }
	
  // Update is called once per frame
  void Update ()
  {
	
  }

  void OnTriggerEnter (Collider other)
  {
    if (!isAttached)
    {
      CarHook carHook = other.GetComponent<CarHook> ();

      if (carHook != null)
      {
        isAttached = true;
        collider.enabled = false;
        DispatchMessage ("OnCarHookAttached", this);
      }
    }
  }

  public Transform GetHookPoint ()
  {
    return hookPoint;
  }
}
