using UnityEngine;

/// <summary>
/// Forwards trigger hits with passport colliders to its listeners as OnPassportHit.
/// </summary>
public class StampCollider : DispatchingMonoBehaviour
{
  // Use this for initialization
  void Start ()
  {
	
  }
	
  // Update is called once per frame
  void Update ()
  {
	
  }

  void OnTriggerEnter (Collider coll)
  {
    PassportCollider passportcollider = coll.gameObject.GetComponent<PassportCollider> ();

    if (passportcollider)
    {
      OnPassportHit (passportcollider);
    }
  }
	
  private void OnPassportHit (PassportCollider passportcollider)
  {
    DispatchMessage ("OnPassportHit", passportcollider);
  }
}
