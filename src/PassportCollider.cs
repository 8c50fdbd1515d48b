using UnityEngine;

/// <summary>
/// The trigger part of a passport, which stamps collide with. Enabling or disabling it decides
/// whether a passport can be hit.
/// </summary>
public class PassportCollider : DispatchingMonoBehaviour
{

  private Passport passport;
  
  // Use this for initialization
  void Start ()
  {
	
  }
	
  // Update is called once per frame
  void Update ()
  {
	
  }

  public void SetPassport (Passport passport)
  {
    this.passport = passport;
  }

  public Passport GetPassport ()
  {
    return passport;
  }

  public void Enable ()
  {
    collider.enabled = true;
  }
	
  public void Disable ()
  {
    collider.enabled = false;
  }
}
