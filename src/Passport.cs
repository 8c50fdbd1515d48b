/*
 * A passport for one animal type and one stamp type; Start caches its sound and sprites and links
 * its child collider back to it, so a hit on the collider can lead to the passport.
 */
using UnityEngine;

public class Passport : MonoBehaviour
{
  public StampType stamptype;
  public AnimalType animaltype;

  private PassportCollider passportcollider;

  private tk2dSprite unstampedSprite;
  private tk2dSprite stampedSprite;

  private AudioSource slideOutSound;

  /// <summary>
  /// True from FoldOpen until ShowStampedSprite; Disable turns off the collider without clearing
  /// it.
  /// </summary>
  private bool isInUse;

  // Use this for initialization
  void Start ()
  {
    slideOutSound = transform.Find ("PassportSlideSound").GetComponent<AudioSource>();
    passportcollider = GetComponentInChildren<PassportCollider> ();
    passportcollider.SetPassport (this);

    unstampedSprite = passportcollider.transform.Find ("UnStampedSprite").GetComponent<tk2dSprite> ();
    stampedSprite = passportcollider.transform.Find ("StampedSprite").GetComponent<tk2dSprite> ();

  }

  public void PlaySlideOutSound ()
  {
    slideOutSound.Play();
  }
	
  // Update is called once per frame
  void Update ()
  {
	
  }

  public void FoldOpen ()
  {
    Enable ();
  }
	
  private void Enable ()
  {
    isInUse = true;
    passportcollider.Enable ();
  }

  public void Disable ()
  {
    passportcollider.Disable ();
  }

  public void ShowStampedSprite ()
  {
    // Swapping the renderers shows the stamp mark and ends use, so this passport no longer matches
    // dragged stamps.
    unstampedSprite.renderer.enabled = false;
    stampedSprite.renderer.enabled = true;
    isInUse = false;
  }

  public void HightLight ()
  {
    iTween.PunchScale (unstampedSprite.gameObject, new Vector3 (0.8f, 0.8f, 0), 1);
  }

  public bool IsInUse ()
  {
    return isInUse;
  }
}
