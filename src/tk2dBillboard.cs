/*
 * Turns the object to face along the camera's view direction and rescales its sprite each frame
 * from the camera's orthographic size or perspective depth. Update and the screen-to-plane helpers
 * share the camera picked by DetermineCamera; the helpers intersect rays with the plane through
 * the object, normal to its forward axis.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
[ExecuteInEditMode]
public class tk2dBillboard : MonoBehaviour {
	private tk2dSprite sprite;
	public Camera overrideCamera;
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<tk2dSprite>();
	}
	
	Camera DetermineCamera()
	{
		if (overrideCamera != null)
		{
			return overrideCamera;
		}
		
		// Without an override, the main camera is used; otherwise the loop keeps the last enabled
		// camera in allCameras, and the result is null if none is enabled.
		Camera targetCamera = null;
		if (Camera.mainCamera != null)
			targetCamera = Camera.mainCamera;
		else foreach (Camera c in Camera.allCameras)
			if (c.enabled)
				targetCamera = c;
		return targetCamera;
	}
	void Update ()
	{
		Camera cam = DetermineCamera();
		transform.forward = cam.transform.forward;
		
		float scale = 0.0f;
		if (cam.isOrthoGraphic)
		{
			scale = cam.orthographicSize;
		}
		else
		{
			Vector3 localPos = cam.transform.InverseTransformPoint(transform.position);
			float distZ = localPos.z;
			scale = tk2dPixelPerfectHelper.CalculateScaleForPerspectiveCamera(cam.fov, distZ);
		}
		scale *= sprite.collection.invOrthoSize;
		
		Vector3 currScale = sprite.scale;
		// Only the magnitude changes and each axis keeps its sign: scale (-2, 3, 1) with a
		// computed 5 becomes (-5, 5, 5), so mirrored sprites stay mirrored.
		currScale = new Vector3(Mathf.Sign(currScale.x) * scale, Mathf.Sign(currScale.y) * scale, Mathf.Sign(currScale.z) * scale);
		sprite.scale = currScale;
	}
	
	public bool ScreenToPositionInPlane(Vector3 screenPosition, out Vector3 point, bool setAsLocal)
	{
		Camera cam = DetermineCamera();
		Ray r = cam.ScreenPointToRay(screenPosition);
		return RayToPositionInPlane(r, out point, setAsLocal);
	}
	
	public bool RayToPositionInPlane(Ray ray, out Vector3 point, bool setAsLocal)
	{
		Plane p = GetPlane();
		float distance = 0;
		// Raycast fails when the ray is parallel to the plane or meets it behind the ray origin;
		// point is then set to zero.
		if (p.Raycast(ray, out distance))
		{
			point = ray.GetPoint(distance);
			if (setAsLocal)
			{
				point = transform.InverseTransformPoint(point);
			}
			return true;
		}
		point = Vector3.zero;
		return false;
	}
	
	public Plane GetPlane()
	{
		Plane p = new Plane(transform.forward, transform.position);
		return p;
	}
}
