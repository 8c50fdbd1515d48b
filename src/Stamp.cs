/*
 * A draggable stamp that goes back to its start point after every attempt. Dragging lifts it
 * forward and announces OnStampDragged; when its collider reports a passport, a matching stamp
 * slides onto it and plays its animation, while a mismatch shakes and returns. OnStampHit marks
 * the passport stamped, sends the stamp home after 1 s and announces OnStampHit with the passport
 * after 1.5 s. isBusy blocks a second shake and keeps a drag release from sending the stamp home;
 * it is cleared only when a return tween ends in Enable.
 */
using UnityEngine;

public class Stamp : DispatchingMonoBehaviour
{
  public StampType stamptype;

  private StampCollider stampcollider;

  private Passport currentHitPassport;

  private Drag drag;
  private Vector3 startPosition;
	
  private float defaultZPosition;

  private bool isDragged;
  private bool isBusy;

  private AudioSource onStampSound;
  private AudioSource onShakeSound;
  private AudioSource pickupSound;

  private Transform stampTransform;
  private AreaSparks stampParticle;

  // Use this for initialization
  void Start ()
  {
    onStampSound = transform.Find ("StampSound").GetComponent<AudioSource>();
    onShakeSound = transform.Find ("ShakeSound").GetComponent<AudioSource>();
    pickupSound = transform.Find ("PickupSound").GetComponent<AudioSource>();
    stampTransform = transform.Find ("Stamp");
    startPosition = transform.position;
    drag = GetComponent<Drag> ();
    stampParticle = stampTransform.Find ("PoofSparks").GetComponent<AreaSparks> ();

    stampcollider = stampTransform.GetComponentInChildren<StampCollider> ();
    // Subscribing to the child StampCollider routes its OnPassportHit messages to this object.
    stampcollider.AddEventListener (gameObject);

    defaultZPosition = transform.localPosition.z;
  }

  // Update is called once per frame
  void Update ()
  {
	
  }

  public void OnStampHit ()
  {
    animation.Stop ();

    stampTransform.localPosition = Vector3.zero;
    stampParticle.StartSparks ();

    currentHitPassport.ShowStampedSprite ();
    Invoke ("OnStampHitDone", 1);
    Invoke ("DispatchStampHit", 1.5f);
  }
	
  private void OnStampHitDone ()
  {
    stampTransform.localRotation = Quaternion.Euler (Vector3.zero);
    stampParticle.StopSparks ();
    MoveBackToStart ();
  }

  public void PlayStampSound ()
  {
    onStampSound.Play ();
  }

  private void DispatchStampHit ()
  {
    DispatchMessage ("OnStampHit", currentHitPassport);
  }

  private void OnPassportHit (PassportCollider passportCollider)
  {
    // Hits count only mid-drag. A match turns off the passport's collider and this stamp's drag
    // and collider, so no second hit can start before stamping finishes.
    if (isDragged)
    {
      if (passportCollider.GetPassport ().stamptype == stamptype)
      {
        isBusy = true;
        passportCollider.Disable ();
        Disable ();

        currentHitPassport = passportCollider.GetPassport ();
        MoveToPassportCollider (passportCollider);
      } else
      {
        Disable ();
        ShakeStampWithSound ();
      }
    }
  }

  private void MoveToPassportCollider (PassportCollider collider)
  {
    iTweenParams parameters = new iTweenParams();
    // Keeps the stamp's own z so only x and y line up with the passport.
    parameters.position = new Vector3 (collider.transform.position.x, collider.transform.position.y, transform.position.z);
    parameters.time = 0.3f;
    parameters.onComplete = "PlayAnimation";
    parameters.onCompleteTarget = gameObject;
    iTween.MoveTo (gameObject, parameters.ToHash ());
  }

  private void PlayAnimation ()
  {
    AnimationHelper.SetToPercentageAndPlay (animation, 0);
  }

  private void ShakeStampWithSound ()
  {
    Shake ();
    PlayShakeSound ();
  }

  public void Shake ()
  {
    // A shake rotates to 45 degrees about z and back every 0.1 s until it is stopped after 0.5 s;
    // isBusy keeps overlapping calls from restarting it.
    if (!isBusy)
    {
      isBusy = true;
      Invoke ("StopShake", 0.5f);

      iTweenParams parameters = new iTweenParams();
      parameters.name = "ShakeTween";
      parameters.loopType = iTween.LoopType.pingPong;
      parameters.rotation = new Vector3 (0, 0, 45);
      parameters.time = 0.1f;
      
      iTween.RotateTo (gameObject, parameters.ToHash ());
    }
  }
	
  private void StopShake ()
  {
    iTween.StopByName (gameObject, "ShakeTween");
    transform.localRotation = Quaternion.Euler (Vector3.zero);
    MoveBackToStart ();
  }

  private void OnDragStart ()
  {
    DispatchMessage ("OnStampDragged", this);

    pickupSound.Play ();
    // A local z of -1 lifts the stamp in front while it is held; OnDragEnd restores the z read at
    // start.
    transform.localPosition = Vector3Helper.ModifyZ (transform.localPosition, -1);
    isDragged = true;
  }
	
  private void OnDragEnd ()
  {
    transform.localPosition = Vector3Helper.ModifyZ (transform.localPosition, defaultZPosition);
    isDragged = false;
		
    // A busy stamp is already stamping or shaking and goes home by that path, so the release only
    // restores z.
    if (!isBusy)
    {
      Disable ();
      MoveBackToStart ();
    }
  }

  private void PlayShakeSound ()
  {
    if (!onShakeSound.isPlaying)
    {
      onShakeSound.Play ();
    }
  }

  private void MoveBackToStart ()
  {
    iTweenParams parameters = new iTweenParams();
    parameters.position = startPosition;
    // Moves at a speed of 4 rather than over a fixed time, and the tween's completion calls
    // Enable, which clears isBusy.
    parameters.speed = 4;
    parameters.onCompleteTarget = gameObject;
    parameters.onComplete = "Enable";
    iTween.MoveTo (gameObject, parameters.ToHash ());
  }
	
  private void Disable ()
  {
    drag.enabled = false;
    collider.enabled = false;
  }
	
  private void Enable ()
  {
    isBusy = false;
    collider.enabled = true;
    drag.enabled = true;
  }

  public void UpdateStartPosition ()
  {
    startPosition = transform.position;
  }

  private void TryPlaySound (AudioSource soundToPlay)
  {
    if (soundToPlay != null)
    {
      if (!soundToPlay.isPlaying)
      {
        soundToPlay.Play ();
      }
    }
  }
}
