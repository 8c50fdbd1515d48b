/*
 * Reads the x positions of the BorderLeft and BorderRight children once at start. It then derives
 * a second, narrower pair of limits, each pulled inward by the camera offset, and exposes both
 * pairs through getters. It can also switch all colliders on this object and its children on or
 * off together.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarDriveBorders : MonoBehaviour
{
  private float borderLeftPosition;
  private float borderRightPosition;

  private float cameraOffset;

  private float borderLeftCameraPosition;
  private float borderRightCameraPosition;

  void Start ()
  {
    borderLeftPosition = transform.FindChild ("BorderLeft").position.x;
    borderRightPosition = transform.FindChild ("BorderRight").position.x;

    // Example: a camera at x 10 whose left viewport edge lies at x 4 gives an offset of 6, so
    // borders at -20 and 20 yield camera limits of -14 and 14.
    cameraOffset = CalculateCameraOffset();
    borderLeftCameraPosition = borderLeftPosition + cameraOffset;
    borderRightCameraPosition = borderRightPosition - cameraOffset; 
  }

  public float CalculateCameraOffset()
  {
    // Viewport point (0,0) is the bottom-left corner, so the returned x difference is the distance
    // from the camera's position to the left edge of its view.
    Vector3 cameraComparePos = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, Camera.main.transform.position.z));
    Vector3 differenceVector = Camera.main.transform.position - cameraComparePos;
    
    return differenceVector.x;
  }

  /* Getters. */  

  public float GetLeftBorderPosition ()
  {
    return borderLeftPosition;
  }

  public float GetRightBorderPosition ()
  {
    return borderRightPosition;
  }

  public float GetLeftBorderCameraPosition()
  {
    return borderLeftCameraPosition;
  }

  public float GetRightBorderCameraPosition()
  {
    return borderRightCameraPosition;
  }

  /* Collider handling. */
  public void DisableBorderColliders ()
  {
    ToggleBorderColliders (false);
  }

  public void EnableBorderColliders ()
  {
    ToggleBorderColliders (true); 
  }
  
  private void ToggleBorderColliders (bool areEnabled)
  {
    List<Collider> borderColliders = new List<Collider>(GetComponentsInChildren<Collider> ());
    borderColliders.ForEach (delegate(Collider borderCollider){ 
      borderCollider.enabled = areEnabled; });
  }

}
