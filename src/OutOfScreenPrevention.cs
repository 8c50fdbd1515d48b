/*
 * Keeps the object inside the camera view each LateUpdate when isAutomatic is set. It clamps the
 * object's viewport position to the 0 to 1 range and converts it back to world space, writing back
 * only x and y.
 */
using UnityEngine;

public class OutOfScreenPrevention : MonoBehaviour
{
    public bool isAutomatic;
    public Camera preventionCamera = null;
    
    private void LateUpdate()
    {
        if (isAutomatic)
        {
            OnPreventOutOfScreen();
        }
    }

    private void OnPreventOutOfScreen()
    {
        Vector3 cameraClampedObjPos = GetPreventionCamera().WorldToViewportPoint(transform.position);
        // For example, a viewport x of 1.3 becomes 1.0, the right edge of the view.
        cameraClampedObjPos.x = Mathf.Clamp(cameraClampedObjPos.x, 0.0f, 1.0f);
        cameraClampedObjPos.y = Mathf.Clamp(cameraClampedObjPos.y, 0.0f, 1.0f);
        Vector3 worldClampedObjPos = GetPreventionCamera().ViewportToWorldPoint(cameraClampedObjPos);
        transform.position = Vector3Helper.ModifyXY(transform.position, worldClampedObjPos.x, worldClampedObjPos.y);
    }

    private Camera GetPreventionCamera()
    {
        Camera camera = Camera.mainCamera; //Camera.main doesn't work on Awake

        if (preventionCamera != null)
        {
            camera = preventionCamera;
        }

        return camera;
    }
}
